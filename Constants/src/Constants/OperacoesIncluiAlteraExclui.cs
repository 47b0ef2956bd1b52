/*
 * Three single-letter operation codes held as string constants.
 */
namespace Constants.Constants
{
    public class OperacoesIncluiAlteraExclui
    {
        public const string I = "I";
        public const string A = "A";
        public const string E = "E";
    }
}       
