/*
 * Plain property containers for a configuration tree: a root holding a questionnaire section
 * (registry address, channel, dialog styles) and a shared common section.
 */
namespace LanleZo.Model
{
  public  class TSConfig
    {
        public TSQuestionnaire TSQuestionnaires { get; set; }

        public Commons Common { get; set; }

    }

    public class TSQuestionnaire
    {
        public string RegistryUri { get; set; }
        public string Channel { get; set; }

        public AllDialogStyle AllDailogSytles { get; set; }
    }

    public class Commons
    {

        public string product_name { get; set; }


    }
}
