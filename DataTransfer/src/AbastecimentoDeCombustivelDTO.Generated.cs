/*
 * Holds one fuel-fill record as a change-notifying data object: ids of the related year, storage
 * place, stock item, asset, operation, operator, farm, user, cost centre and debit account, the
 * quantity and money values, and display names for those references. Every property pairs a
 * private backing field with a setter that compares the new value to the stored one. Only on a
 * difference does the setter store the value and call NotifyPropertyChanged with a pre-built
 * argument object from PropertyChangedEventArgsCache. No setter validates its input, so the
 * [non-nullable] and [nullable] marks describe intended data, not checks made here.
 */
using System;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Abastecimento de combustível para itens sujeitos a controle de frota [Transfira para a classe AbastecimentoDeCombustivelDTO caso deseje manter código customizado]
    /// </summary>
    public class AbastecimentoDeCombustivelDTO : DTOBase
    {
        /// <summary>
        /// Backing fields hold type defaults until assigned: 0 for Int32 and Decimal, null for
        /// strings, byte[] and Nullable&lt;Int32&gt;, and DateTime.MinValue for dates. A new
        /// instance raises no notification for a field until a differing value is assigned.
        /// </summary>
        System.Int32 id;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Int32 Id { get { return id; } set { if (id != value) { id = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.Id); } } }

        /// <summary>
        /// The setter compares arrays by reference, so assigning a new array with the same bytes
        /// counts as a change and notifies, while altering bytes inside the stored array notifies
        /// nothing. The array is stored as given, so the caller and this object share it.
        /// </summary>
        byte[] timeStamp;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public byte[] TimeStamp { get { return timeStamp; } set { if (timeStamp != value) { timeStamp = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.TimeStamp); } } }

        System.Int32 idAnoAgricola;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Int32 IdAnoAgricola { get { return idAnoAgricola; } set { if (idAnoAgricola != value) { idAnoAgricola = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdAnoAgricola); } } }

        System.Int32 idLocalDeArmazenagem;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Int32 IdLocalDeArmazenagem { get { return idLocalDeArmazenagem; } set { if (idLocalDeArmazenagem != value) { idLocalDeArmazenagem = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdLocalDeArmazenagem); } } }

        System.Int32 idItemDeEstoque;
        /// <summary>
        ///Item de estoque correspondente ao combustível[non-nullable]
        /// </summary>
        public System.Int32 IdItemDeEstoque { get { return idItemDeEstoque; } set { if (idItemDeEstoque != value) { idItemDeEstoque = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdItemDeEstoque); } } }

        /// <summary>
        /// Nullable comparison treats null and a number as different and two nulls as equal, so
        /// assigning null over null raises nothing, while going from 5 to null stores and notifies.
        /// </summary>
        System.Nullable<System.Int32> idItemDeImobilizado;
        /// <summary>
        ///Item de imobilizado para o qual foi efetuado o abastecimento[nullable]
        /// </summary>
        public System.Nullable<System.Int32> IdItemDeImobilizado { get { return idItemDeImobilizado; } set { if (idItemDeImobilizado != value) { idItemDeImobilizado = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdItemDeImobilizado); } } }

        /// <summary>
        /// SpecifyKind only relabels the value as UTC without shifting its clock time: 10:00 with
        /// Kind Local is stored as 10:00 UTC. The inequality test runs before relabelling and
        /// DateTime equality ignores Kind, so assigning the same ticks with another Kind counts as
        /// no change and the stored Kind stays UTC.
        /// </summary>
        System.DateTime dataReferencia;
        /// <summary>
        ///Data e hora não consideram o fuso horário e são usados para determinar o ano agrícola nas consultas[non-nullable]
        /// </summary>
        public System.DateTime DataReferencia { get { return dataReferencia; } set { if (dataReferencia != value) { dataReferencia = System.DateTime.SpecifyKind(value, System.DateTimeKind.Utc);this.NotifyPropertyChanged(PropertyChangedEventArgsCache.DataReferencia); } } }

        /// <summary>
        /// Decimal equality ignores scale, so 1.0m and 1.00m compare equal. Assigning 1.00m over a
        /// stored 1.0m neither stores the new scale nor notifies, which shows up when the value is
        /// formatted.
        /// </summary>
        System.Decimal quantidade;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Decimal Quantidade { get { return quantidade; } set { if (quantidade != value) { quantidade = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.Quantidade); } } }

        System.Decimal custoMedio;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Decimal CustoMedio { get { return custoMedio; } set { if (custoMedio != value) { custoMedio = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.CustoMedio); } } }

        /// <summary>
        /// Kept apart from Quantidade and CustoMedio: neither of their setters recomputes it. A
        /// caller that changes either one must also set ValorTotal if the three are to agree.
        /// </summary>
        System.Decimal valorTotal;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Decimal ValorTotal { get { return valorTotal; } set { if (valorTotal != value) { valorTotal = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.ValorTotal); } } }

        System.Int32 horimetroOdometro;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Int32 HorimetroOdometro { get { return horimetroOdometro; } set { if (horimetroOdometro != value) { horimetroOdometro = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.HorimetroOdometro); } } }

        System.Nullable<System.Int32> idOperacao;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.Nullable<System.Int32> IdOperacao { get { return idOperacao; } set { if (idOperacao != value) { idOperacao = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdOperacao); } } }

        System.Nullable<System.Int32> idOperador;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.Nullable<System.Int32> IdOperador { get { return idOperador; } set { if (idOperador != value) { idOperador = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdOperador); } } }

        System.Nullable<System.Int32> idFazenda;
        /// <summary>
        ///Fazenda em que foi efetuado o abastecimento[nullable]
        /// </summary>
        public System.Nullable<System.Int32> IdFazenda { get { return idFazenda; } set { if (idFazenda != value) { idFazenda = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdFazenda); } } }

        System.Int32 idUsuario;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Int32 IdUsuario { get { return idUsuario; } set { if (idUsuario != value) { idUsuario = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdUsuario); } } }

        /// <summary>
        /// Unlike DataReferencia, this setter keeps the Kind of the incoming value, so both local
        /// and UTC values can be stored here.
        /// </summary>
        System.DateTime dataEHora;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.DateTime DataEHora { get { return dataEHora; } set { if (dataEHora != value) { dataEHora = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.DataEHora); } } }

        /// <summary>
        /// Strings compare by content here, so assigning an equal string from another instance does
        /// nothing, while null and the empty string count as different values.
        /// </summary>
        System.String origem;
        /// <summary>
        ///Nulo, quando a aplicação ou o sincronizador registram o abastecimento.Preenchido com o enum EOrigem nos demais casos.value Enum : 1 -FORMA_GALPAO 2 -FORMA_DEPOSITO.alterado pelo usuário [nullable]
        /// </summary>
        public System.String Origem { get { return origem; } set { if (origem != value) { origem = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.Origem); } } }

        System.Nullable<System.Int32> idOrigem;
        /// <summary>
        ///Armazena o código deditado pelo usuário  [nullable]
        /// </summary>
        public System.Nullable<System.Int32> IdOrigem { get { return idOrigem; } set { if (idOrigem != value) { idOrigem = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdOrigem); } } }

        /// <summary>
        /// This and the other name, code and description strings are stored apart from their
        /// matching id fields. Setting an id neither clears nor refreshes its name, so the two can
        /// disagree until both are assigned.
        /// </summary>
        System.String nomeDoAnoAgricola;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDoAnoAgricola { get { return nomeDoAnoAgricola; } set { if (nomeDoAnoAgricola != value) { nomeDoAnoAgricola = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDoAnoAgricola); } } }

        System.String nomeDoLocalDeArmazenagem;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDoLocalDeArmazenagem { get { return nomeDoLocalDeArmazenagem; } set { if (nomeDoLocalDeArmazenagem != value) { nomeDoLocalDeArmazenagem = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDoLocalDeArmazenagem); } } }

        System.String nomeDoItemDeEstoque;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDoItemDeEstoque { get { return nomeDoItemDeEstoque; } set { if (nomeDoItemDeEstoque != value) { nomeDoItemDeEstoque = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDoItemDeEstoque); } } }

        System.String codigoDeFrotaDoItemDeImobilizado;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String CodigoDeFrotaDoItemDeImobilizado { get { return codigoDeFrotaDoItemDeImobilizado; } set { if (codigoDeFrotaDoItemDeImobilizado != value) { codigoDeFrotaDoItemDeImobilizado = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.CodigoDeFrotaDoItemDeImobilizado); } } }

        System.String descricaoDoItemDeImobilizado;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String DescricaoDoItemDeImobilizado { get { return descricaoDoItemDeImobilizado; } set { if (descricaoDoItemDeImobilizado != value) { descricaoDoItemDeImobilizado = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.DescricaoDoItemDeImobilizado); } } }

        System.String unidadeDeTrabalho;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String UnidadeDeTrabalho { get { return unidadeDeTrabalho; } set { if (unidadeDeTrabalho != value) { unidadeDeTrabalho = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.UnidadeDeTrabalho); } } }

        System.String nomeDaOperacao;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDaOperacao { get { return nomeDaOperacao; } set { if (nomeDaOperacao != value) { nomeDaOperacao = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDaOperacao); } } }

        System.String nomeDoOperador;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDoOperador { get { return nomeDoOperador; } set { if (nomeDoOperador != value) { nomeDoOperador = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDoOperador); } } }

        System.String nomeDaFazenda;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDaFazenda { get { return nomeDaFazenda; } set { if (nomeDaFazenda != value) { nomeDaFazenda = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDaFazenda); } } }

        System.String nomeDoUsuario;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDoUsuario { get { return nomeDoUsuario; } set { if (nomeDoUsuario != value) { nomeDoUsuario = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDoUsuario); } } }

        System.Nullable<System.Int32> idCentroDeCusto;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.Nullable<System.Int32> IdCentroDeCusto { get { return idCentroDeCusto; } set { if (idCentroDeCusto != value) { idCentroDeCusto = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdCentroDeCusto); } } }

        /// <summary>
        /// Each setter sends its own event. A caller that assigns IdContaDebito and then
        /// NomeDaContaDebito produces two events, and a handler run on the first sees the new id
        /// next to the old name.
        /// </summary>
        System.Int32 idContaDebito;
        /// <summary>
        ///[non-nullable]
        /// </summary>
        public System.Int32 IdContaDebito { get { return idContaDebito; } set { if (idContaDebito != value) { idContaDebito = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.IdContaDebito); } } }

        System.String nomeDoCentroDeCusto;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDoCentroDeCusto { get { return nomeDoCentroDeCusto; } set { if (nomeDoCentroDeCusto != value) { nomeDoCentroDeCusto = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDoCentroDeCusto); } } }

        System.String nomeDaContaDebito;
        /// <summary>
        ///[nullable]
        /// </summary>
        public System.String NomeDaContaDebito { get { return nomeDaContaDebito; } set { if (nomeDaContaDebito != value) { nomeDaContaDebito = value;this.NotifyPropertyChanged(PropertyChangedEventArgsCache.NomeDaContaDebito); } } }

    }
}
