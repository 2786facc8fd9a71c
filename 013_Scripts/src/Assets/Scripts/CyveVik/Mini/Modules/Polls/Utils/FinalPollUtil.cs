/*
 * Turns saved per-user final-poll results into tab-separated rows, plus a header row whose eight
 * column names follow the same order as the values in each data row.
 */
using System.Globalization;
using CyveVik.Gamification.Model.Data;
using PrinoNo.ParsingLib.Utils;

namespace CyveVik.Gamification.Modules.Polls.Utils
{
    public static class FinalPollUtil
    {
        public static string GetTsvLineHeader()
        {
            return ParsingUtil.CreateTsvLine(new[] { "Email", "Name", "Position", "Company", "Result Score", "Time", "Number of Trying", "LastActivityId" });
        }

        public static string GetTsvLine(UniversalServerUserData result)
        {
            var t = result.Data;
            var ss = t.StringArray;
            var f = t.FloatArray;
            var i = t.IntArray;
            // Missing array entries fall back to an empty string or zero, so a user with, say,
            // only two strings and no floats still yields all eight columns.
            var sEmail = ss.Length > 0 ? ss[0] : string.Empty;
            var sName = ss.Length > 1 ? ss[1] : string.Empty;
            var sPosition = ss.Length > 2 ? ss[2] : string.Empty;
            var sCompany = ss.Length > 3 ? ss[3] : string.Empty;
            var resultScore = f.Length > 0 ? f[0] : 0;
            var time = f.Length > 1 ? f[1] : 0;
            var numberOfTrying = i.Length > 0 ? i[0] : 0;
            var lastActivityId = t.LastActivityId;
            // Floats use the current culture's number format, so the decimal separator depends on
            // the machine running the export.
            var line = ParsingUtil.CreateTsvLine(new[] { sEmail, sName, sPosition, sCompany, resultScore.ToString(NumberFormatInfo.CurrentInfo), time.ToString(NumberFormatInfo.CurrentInfo), numberOfTrying.ToString(), lastActivityId.ToString() });
            return line;
        }
    }
}
