namespace Domain.Compras
{
    /// <summary>
    /// The last NSU (unique sequence number of the tax authority's document distribution) read
    /// for a recipient's CNPJ/CPF; the next query starts after it. Kept as 15 zero-padded digits.
    /// </summary>
    public class ControleNsuBO : BasicBO
    {
        public string CnpjCpfDestinatario { get; set; }
        public string UltimoNsu { get; set; }
    }
}
