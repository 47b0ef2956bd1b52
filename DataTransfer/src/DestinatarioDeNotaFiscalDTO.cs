/*
 * Carries the recipient data of a nota fiscal as plain settable strings on top of DTOBase, with no
 * validation or formatting of the document number, address parts, municipality code, postal code
 * or state registration.
 */
using Constants;
using PropertyChanged;
using System.Diagnostics.CodeAnalysis;

namespace DataTransfer.DTO
{
    public class DestinatarioDeNotaFiscalDTO : DTOBase
    {
        #region Propriedades

        public string CnpjCpf { get; set; }
        public string Nome { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string CodigoDoMunicipio { get; set; }
        public string NomeDoMunicipio { get; set; }
        public string SiglaDoEstado { get; set; }
        public string Cep { get; set; }
        public string InscricaoEstadual { get; set; }

        #endregion
    }
}
