namespace LanleZo.Model
{
    /// <summary>
    /// TSConfig.json TSQuestionnaires.AllDailogSytles: colours as "#RRGGBB" strings, radii in pixels
    /// (below 1 keeps the default).
    /// </summary>
    public class AllDialogStyle
    {
        /// <summary>
        /// Property names follow the JSON keys as spelled, CannelColor and PromptAndIocn included;
        /// renaming a property stops its key from being read.
        /// </summary>
        public string WinColor { get; set; }
        public string ErrorPrompt { get; set; }
        public string OneLevelText { get; set; }
        public string TwoLevelText { get; set; }
        public string PromptAndIocn { get; set; }
        public string BackgroundGreyVital { get; set; }
        public string BackgroundGrey { get; set; }
        public string WinBorderBrush { get; set; }
        public string WinBackground { get; set; }
        /// <summary>
        /// For example, 0.5 keeps the default, while 8 gives 8-pixel corners.
        /// </summary>
        public double WinCornerRadius { get; set; }
        public string CloseColor { get; set; }
        public string NeverAskAgainColor { get; set; }
        public string RateNowColor { get; set; }
        public string ContinueColor { get; set; }
        public string CannelColor { get; set; }
        public string CloseFouscColor { get; set; }
        public string NeverAskAgainFouscColor { get; set; }
        public string RateNowFouscColor { get; set; }
        public string ContinueFouscColor { get; set; }
        public string CannelFouscColor { get; set; }
        public string BtnDisableColor { get; set; }
        public string TextBoxColor { get; set; }
        public string TextBoxFouscColor { get; set; }
        /// <summary>
        /// The same rule applies here: values below 1 keep the default radius.
        /// </summary>
        public double BtnCornerRadius { get; set; }
        public double TextBoxCornerRadius { get; set; }
        public string SubmitSuccessiocn { get; set; }
        public string SubmitFailiocn { get; set; }
        public string SubmitSuccessiocnBackground { get; set; }
        public string SubmitFailiocnBackground { get; set; }
        public string UnImgButColor { get; set; }
        public string UnImgButFouscColor { get; set; }
    }
}
