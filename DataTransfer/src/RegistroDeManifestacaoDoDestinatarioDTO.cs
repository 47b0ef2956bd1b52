/*
 * Pairs the integers IdResumo and CodigoManifestacao, with property change notifications added by
 * the PropertyChanged attribute.
 */
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class RegistroDeManifestacaoDoDestinatarioDTO
    {
        public int IdResumo { get; set; }
        public int  CodigoManifestacao { get; set; }
    }
}
