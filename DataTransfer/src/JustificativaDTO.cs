/*
 * Describes a justification text prompt: title, entered text, optional length bounds, and flags
 * for required text, ASCII checking and accepting Return.
 */
using PropertyChanged;

namespace DataTransfer.DTO {
    [AddINotifyPropertyChangedInterface]
    public class JustificativaDTO {
        public string Titulo { get; set; }
        public string Texto { get; set; }
        public int? ComprimentoMinimo { get; set; }
        public int? ComprimentoMaximo { get; set; }
        public bool IsTextoObrigatorio { get; set; }
        public bool IsValidarAsciiReceitaFederal { get; set; }
        public bool IsAceitarReturn { get; set; }
    }
}
