namespace DataTransfer.DTO
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using PropertyChanged;

    /// <summary>
    /// Report of each worker's output and pay against the operation target; Itens holds one entry
    /// per worker, order and date.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class ProducaoPorColaboradorDTO
    {

        
        public List<ProducaoPorColaboradorDTO.Item> Itens { get; set; }

        /// <summary>
        /// Serialized under the contract name DC287 with single-letter member names; renaming a
        /// DataMember breaks any peer still using the old names.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        [DataContract(Name = "DC287", Namespace = "")]
        public class Item
        {
            /// <summary>
            /// Identificador do Funcionário
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int IdFuncionario { get; set; }

            /// <summary>
            /// Identificador da Ordem de Serviço
            /// </summary>
            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdOrdemDeServico { get; set; }

            /// <summary>
            /// Nome do Funcionário
            /// </summary>
            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string NomeDoFuncionario { get; set; }
            
            /// <summary>
            /// CPF do Funcionário
            /// </summary>
            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string CpfDoFuncionario { get; set; }

            /// <summary>
            /// Operação Realizada
            /// </summary>
            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Operacao { get; set; }

            /// <summary>
            /// Unidade de Medida da Operação
            /// </summary>
            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string UnidadeDeMedida { get; set; }

            /// <summary>
            /// Total de Horas trabalhadas
            /// </summary>
            [DataMember(Name = "G", EmitDefaultValue = false)]
            public Decimal HorasTrabalhadas { get; set; }

            /// <summary>
            /// Produção Total Realizada
            /// </summary>
            [DataMember(Name = "H", EmitDefaultValue = false)]
            public Decimal ProducaoTotal { get; set; }

            /// <summary>
            /// Meta Configurada para a Operação
            /// </summary>
            [DataMember(Name = "I", EmitDefaultValue = false)]
            public Decimal Meta { get; set; }

            /// <summary>
            /// Produção Realizada Acima da Meta
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]
            public Decimal ProducaoAcimaDaMeta { get; set; }

            /// <summary>
            /// Valor da Unidade Realizada
            /// </summary>
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public Decimal ValorUnitario { get; set; }

            /// <summary>
            /// Valor a Receber pelo Funcionário
            /// </summary>
            [DataMember(Name = "L", EmitDefaultValue = false)]
            public Decimal ValorTotal { get; set; }

            /// <summary>
            /// Os Talhões em que foi realizada a Operação
            /// </summary>
            [DataMember(Name = "M", EmitDefaultValue = false)]
            public List<string> CodigosDosTalhoes { get; set; }

            /// <summary>
            /// Data do trabalho realizado
            /// </summary>
            [DataMember(Name = "N", EmitDefaultValue = false)]
            public DateTime DataDeReferencia { get; set; }

        }


    }
}
