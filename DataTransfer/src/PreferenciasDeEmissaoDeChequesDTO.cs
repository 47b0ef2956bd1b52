/*
 * Carries cheque printing settings: locality, printer type, serial port name and rate, and whether
 * the written-out amount includes cents.
 */
namespace DataTransfer.DTO
{
    public class PreferenciasDeEmissaoDeChequesDTO
    {
        public string Localidade { get; set; }

        public string TipoDeImpressora { get; set; }

        public string NomeDaPortaSerial { get; set; }

        public string TaxaDeTransmissaoNaPortaSerial { get; set; }

        public bool IsIncluirCentavosNoValorPorExtenso { get; set; }
    }
}
