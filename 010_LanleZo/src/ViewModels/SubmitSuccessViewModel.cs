/*
 * Backs the success dialog: building it reports a Successful rate for the dialog type, and its one
 * command closes the window passed as the command parameter, with no state written.
 */
using System.Windows;
using LanleZo.GA;
using LanleZo.Helpers;
using LanleZo.Helpers.Context;
using LanleZo.Model;

namespace LanleZo.ViewModels
{
	public class SubmitSuccessViewModel: ContextBase
	{
        public SubmitSuccessViewModel(DialogTypes dialogTypes)
        {
            DialogType = dialogTypes;
			GAQuestionnaire.GASuccessRate(dialogTypes.ToString(), "Successful");
        }

        public DialogTypes DialogType { get; set; }

        /// <summary>
        /// close the submit success interface
        /// </summary>
        public RelayCommand<Window> CloseDoneBtn
        {
            get
            {
                return new RelayCommand<Window>((p) => {
                    p.Close();//关闭
                });
            }
        }
    }
}
