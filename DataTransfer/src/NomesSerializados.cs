/*
 * Gathers string constants for use as serialized names. Each letter constant and each DC constant
 * holds a value equal to its own name. A value is shared by every member that uses it, so editing
 * one value renames all of those members at once.
 */
namespace DataTransfer.DTO
{
    /// <summary>
    /// The names the DTOs' data contracts and members are serialized under.
    /// </summary>
    public class NomesSerializados
    {
        /// <summary>
        /// If a constant is used as a data-contract name, changing its value changes what the
        /// serializer writes and what it expects to read, so data written under the old name no
        /// longer matches.
        /// </summary>
        public const string A = "A";
        public const string B = "B";
        public const string C = "C";
        public const string D = "D";
        public const string E = "E";
        public const string F = "F";
        public const string G = "G";
        public const string H = "H";
        public const string I = "I";
        public const string J = "J";
        public const string K = "K";
        public const string L = "L";
        public const string M = "M";
        public const string N = "N";
        public const string O = "O";
        public const string P = "P";
        public const string Q = "Q";
        public const string R = "R";
        public const string S = "S";
        public const string T = "T";
        public const string U = "U";
        public const string V = "V";
        public const string W = "W";
        public const string DC004 = "DC004";
        public const string DC196 = "DC196";
        public const string DC196a = "DC196a";
        public const string vazio = "";
    }
}
