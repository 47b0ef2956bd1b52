/*
 * Three levels of notifying classes, each holding a list of the next. None of the lists is
 * initialized, so each stays null until set.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The tree of the payment authorizations: companies, their checking accounts and each
    /// account's authorizations.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ArvoreDeAutorizacoesDePagamentoDTO
    {
        public List<Empresa> Empresas { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Empresa
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<ContaCorrente> ContasCorrentes { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class ContaCorrente
        {
            public int Id { get; set; }
            public string Nome { get; set; }
            public List<Autorizacao> Autorizacoes { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Autorizacao
        {
            public int Id { get; set; }
            public DateTime DataDeReferencia { get; set; }
            /// <summary>
            /// The authorization flag is kept per reference date within an account.
            /// </summary>
            public bool PagamentoAutorizado { get; set; }
        }
    }
}
