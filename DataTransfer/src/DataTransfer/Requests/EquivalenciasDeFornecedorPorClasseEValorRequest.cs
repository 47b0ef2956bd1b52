/*
 * Plain request holding IdFornecedor, Classe and a Valores list; nothing initializes or validates
 * them, so Valores starts null.
 */
using System.Collections.Generic;

namespace DataTransfer.Requests
{
    public class EquivalenciasDeFornecedorPorClasseEValorRequest
    {
        public int IdFornecedor { get; set; }
        public string Classe { get; set; }
        public List<string> Valores { get; set; }
    }
}
