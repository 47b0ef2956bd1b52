/*
 * Carries a three-level tree of financing contracts: company, then supplier, then contract, with
 * each level holding its children in a List. No property has an initializer, so every list starts
 * null and must be created before anything is added.
 */
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeContratosDeFinanciamentoDTO
    {
        public List<Empresa> Empresas { get; set; }

        public class Empresa
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<Fornecedor> Fornecedores { get; set; }
        }

        public class Fornecedor
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<Contrato> Contratos { get; set; }
        }

        public class Contrato
        {
            public int Id { get; set; }
            public int AnoDeContratacao { get; set; }
            public string Numero { get; set; }
        }
    }
}
