/*
 * Holds the settings for an external integration: server address, user name and password, an
 * on/off flag, the date and time of the last supply, and the cost center and ledger account that
 * consumption is booked against.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    /// <summary>
    /// The PropertyChanged attribute weaves change notification into each auto-property setter,
    /// here and in every nested class that also carries it.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ParametrosDeIntegracaoNuntecDTO
    {
        [AddINotifyPropertyChangedInterface]
        public class CentroDeCustoDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class ContaContabilDTO
        {
            public string Classificacao { get; set; }
            public int CodigoReduzido { get; set; }
            public int Id { get; set; }
            public bool IsExigeCentroDeCustos { get; set; }
            public string Nome { get; set; }
        }

        public CentroDeCustoDTO CentroDeCustosConsumo { get; set; }
        public ContaContabilDTO ContaContabilConsumo { get; set; }
        public DateTime? DataEHoraDoUltimoAbastecimento { get; set; }
        public string EnderecoDoServidor { get; set; }
        public bool IsIntegracaoAtiva { get; set; }
        public string NomeDoUsuario { get; set; }
        public string Senha { get; set; }
    }
}
