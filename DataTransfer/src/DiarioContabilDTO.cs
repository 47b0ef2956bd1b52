/*
 * Each entry carries its own postings in Partidas, and each posting points back through
 * IdLancamento. Names of the company, account and cost centre travel with the ids, so the journal
 * can be printed without lookups. Both lists are null until set.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The accounting journal of a period: the entries in date order, each with its postings.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class DiarioContabilDTO
    {
        public string Periodo { get; set; }
        public List<Lancamento> Lancamentos { get; set; }

        [AddINotifyPropertyChangedInterface]
        public class Lancamento
        {
            public int Id { get; set; }
            public DateTime Data { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string NumeroDocumento { get; set; }
            public string Historico { get; set; }
            public string Origem { get; set; }
            /// <summary>
            /// The entry's value is stored apart from its postings; this class does not check it
            /// against their sum.
            /// </summary>
            public decimal Valor { get; set; }
            public List<Partida> Partidas { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class Partida
        {
            public int Id { get; set; }
            /// <summary>
            /// This is a separate field from the parent entry's Id, and nothing here keeps the two
            /// equal.
            /// </summary>
            public int IdLancamento { get; set; }
            public int IdConta { get; set; }
            public int CodigoReduzidoDaConta { get; set; }
            public string ClassificacaoDaConta { get; set; }
            public string NomeDaConta { get; set; }
            /// <summary>
            /// The nature is a string as given; this class does not decide how a value is split
            /// into debit or credit.
            /// </summary>
            public string Natureza { get; set; }
            public decimal Valor { get; set; }
            public string Historico { get; set; }
            public string NomeDoCentroDeCusto { get; set; }
        }
    }
}
