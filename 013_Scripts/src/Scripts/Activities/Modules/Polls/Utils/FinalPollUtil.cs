/*
 * Builds tab-separated rows for final poll results: a fixed header and one row per user, with the
 * columns in the same order.
 */
using CyveVik.Libs.SerializationLib.Data.Stored.User;
using PrinoNo.ParsingLib.Utils;

namespace CyveVik.Activities.Modules.Polls.Utils
{
    public static class FinalPollUtil
    {
        public static string GetTsvLineHeader()
        {
            return ParsingUtil.CreateTsvLine(
                "Email", 
                "Name", 
                "Position", 
                "Company", 
                "Result Score", 
                "Time", 
                "Number of Trying", 
                "ActivityStartId");
        }

        public static string GetTsvLine(UniversalServerUserData result)
        {
            // Fixed slots: StringArray holds email, name, position and company; FloatArray holds
            // the score and then the time; IntArray holds the number of tries.
            string[] data = result.Data.StringArray;
            int[] dataIntArray = result.Data.IntArray;
            float[] dataFloatArray = result.Data.FloatArray;
            // Any missing slot becomes an empty string or 0; for example, a FloatArray of length 1
            // gives the score and a time of 0.
            string email = data.Length != 0 ? data[0] : string.Empty;
            string name = data.Length > 1 ? data[1] : string.Empty;
            string position = data.Length > 2 ? data[2] : string.Empty;
            string company = data.Length > 3 ? data[3] : string.Empty;
            float resultScore = dataFloatArray.Length != 0 ? dataFloatArray[0] : 0f;
            float times = dataFloatArray.Length > 1 ? dataFloatArray[1] : 0f;
            int numberOfTrying = dataIntArray.Length != 0 ? dataIntArray[0] : 0;
            long activityStartId = result.Data.ActivityStartId;
            // Numbers are formatted with ToString, which uses the current culture.
            return ParsingUtil.CreateTsvLine(
                    email,
                    name,
                    position,
                    company,
                    resultScore.ToString(),
                    times.ToString(),
                    numberOfTrying.ToString(),
                    activityStartId.ToString());
        }
    }
}
