/*
 * Holds the shared PasswordAnalysisService that other code reaches through AppService.
 */
namespace PasswordAnalysis.Services
{
    public static class PasswordAnalysisFactory
    {
        public static PasswordAnalysisService AppService = new PasswordAnalysisService();
    }
}
