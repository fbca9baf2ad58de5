/*
 * Plain data holders for command-line switches: CommandForm describes a switch to match,
 * SwitchResult records what matched, and CommandSubCharsSet lists the allowed sub-characters.
 */
namespace SevenZip.CommandLineParser
{
    public class SwitchResult
    {
        public bool ThereIs;
        public bool WithMinus;
        /// <summary>
        /// Created empty with each result, so callers can append without a null check.
        /// </summary>
        public System.Collections.ArrayList PostStrings = new System.Collections.ArrayList();
        public int PostCharIndex;

        public SwitchResult()
        {
            ThereIs = false;
        }
    }

    public class CommandForm
    {
        public bool PostStringMode;
        public string IDString = "";
        public CommandForm(string idString, bool postStringMode)
        {
            IDString = idString;
            PostStringMode = postStringMode;
        }
    }

    class CommandSubCharsSet
    {
        public string Chars = "";
        public bool EmptyAllowed;
    }
}
