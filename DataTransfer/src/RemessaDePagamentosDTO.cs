/*
 * Holds a file made of a header (Cabecalho), a trailer (Rodape) and optional batches between them:
 * deposits to the own bank, TED deposits, Pix transfers with and without a key, and a list of
 * title batches. Each batch has its own header, entries and trailer. Replacing a section through
 * its setter raises a PropertyChanged notification. IdAutorizacaoDePagamento derives a number from
 * the first entry of the first batch it finds and caches it. The lookup methods scan the batches
 * and match an entry by the number after the last slash of a text field. The nested classes are
 * plain get/set records with no behavior of their own.
 */
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;



namespace DataTransfer.DTO

{
	/// <summary>
	/// Each section setter calls Object.Equals before assigning, so assigning the instance already
	/// held raises nothing. Neither List&lt;T&gt; nor the nested classes shown override Equals, so
	/// a different instance with the same contents still counts as a change and notifies.
	/// </summary>
	public class RemessaDePagamentosDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// Cache behind IdAutorizacaoDePagamento. It is null until the getter first derives a value
        /// and is then kept for the life of the object. No setter clears it, so replacing a batch
        /// later raises a notification for the id, but the getter keeps returning the cached
        /// number.
        /// </summary>
        private int? idAutorizacaoDePagamento;

        /// <summary>
        /// The field: target applies NonSerialized to the compiler-generated delegate field behind
        /// the event, so subscribers are left out when the object goes through binary
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter raises its notifications through this method. The null-conditional invoke
        /// makes it do nothing when no one has subscribed.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Hidden from debugger variable windows so each value shows once, through its property,
        /// and not twice through the field as well.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private CabecalhoDeArquivo cabecalho;

        public CabecalhoDeArquivo Cabecalho
        { 
            get => cabecalho; 
            set { 
                // The static Object.Equals accepts null on either side. Setting null over null is
                // ignored, and going from null to an instance always notifies.
                if (Object.Equals(cabecalho, value))
                    return;

                cabecalho = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Cabecalho)));
            } 
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoteDeDepositos loteDeDepositosProprioBanco;

        public LoteDeDepositos LoteDeDepositosProprioBanco
        { 
            get => loteDeDepositosProprioBanco; 
            set { 
                if (Object.Equals(loteDeDepositosProprioBanco, value))
                    return;

                loteDeDepositosProprioBanco = value;
                // Also notifies IdAutorizacaoDePagamento, because the id getter checks this batch
                // first. Listeners re-read the id, but the getter returns the cached value if one
                // was already computed.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdAutorizacaoDePagamento)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoteDeDepositosProprioBanco)));
            } 
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoteDeDepositos loteDeTed;

        public LoteDeDepositos LoteDeTed
        { 
            get => loteDeTed; 
            set { 
                if (Object.Equals(loteDeTed, value))
                    return;

                loteDeTed = value;
                // TED is the second source the id getter checks, so the id notification is raised
                // before the batch's own.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdAutorizacaoDePagamento)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoteDeTed)));
            } 
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<LoteDeTitulos> lotesDeTitulos;

        public List<LoteDeTitulos> LotesDeTitulos
        { 
            get => lotesDeTitulos; 
            set { 
                if (Object.Equals(lotesDeTitulos, value))
                    return;

                lotesDeTitulos = value;
                // The id getter uses this list only when it is non-null and holds at least one
                // batch, and only after the three single batches are all null.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdAutorizacaoDePagamento)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LotesDeTitulos)));
            } 
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoteDeTransferenciasPix loteDePixComChave;

        public LoteDeTransferenciasPix LoteDePixComChave
        {
            get => loteDePixComChave;
            set
            {
                if (Object.Equals(loteDePixComChave, value))
                    return;

                loteDePixComChave = value;
                // Third source for the id getter, checked only when both deposit batches are null.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IdAutorizacaoDePagamento)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoteDePixComChave)));
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoteDeTransferenciasPix loteDePixSemChave;

        public LoteDeTransferenciasPix LoteDePixSemChave
        {
            get => loteDePixSemChave;
            set
            {
                if (Object.Equals(loteDePixSemChave, value))
                    return;

                // Notifies only its own property, because the id getter never reads this batch.
                // TransferenciaPix is the only member that searches it.
                loteDePixSemChave = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoteDePixSemChave)));
            }
        }        

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RodapeDeArquivo rodape;

        public RodapeDeArquivo Rodape
        { 
            get => rodape; 
            set { 
                if (Object.Equals(rodape, value))
                    return;

                rodape = value;
                // Like the header, the trailer plays no part in the id, so only Rodape is
                // notified.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Rodape)));
            } 
        }

        /// <summary>
        /// Read-only number taken from the text before the first slash of the first entry in the
        /// highest-priority batch present. The order is own-bank deposits, then TED, then Pix with
        /// key, then the first title batch. If none of these applies it throws, so callers must
        /// load at least one of those sections before reading it.
        /// </summary>
        public int IdAutorizacaoDePagamento
        { 
            get 
            { 
                // Once a value is cached, every later read returns it at once, whatever batches
                // are set afterwards.
                if (idAutorizacaoDePagamento.HasValue)
                    return idAutorizacaoDePagamento.Value;
                                
                // Example: a first deposit whose NumeroDoDocumentoDoPagador is "123/45" splits
                // into "123" and "45". First takes "123", and ToInt converts it, giving 123. Each
                // branch checks only that the batch is non-null, not its list, so an empty
                // Depositos makes First throw InvalidOperationException.
                if (LoteDeDepositosProprioBanco != null)
                    idAutorizacaoDePagamento = LoteDeDepositosProprioBanco.Depositos.First().SegmentoA.NumeroDoDocumentoDoPagador.Split('/').First().ToInt();
                else if (LoteDeTed != null)
                    idAutorizacaoDePagamento = LoteDeTed.Depositos.First().SegmentoA.NumeroDoDocumentoDoPagador.Split('/').First().ToInt();
                else if (LoteDePixComChave != null)
                    idAutorizacaoDePagamento = LoteDePixComChave.Transferencias.First().SegmentoA.NumeroDoDocumentoDoPagador.Split('/').First().ToInt();
                else if (LotesDeTitulos != null && LotesDeTitulos.Any())
                    idAutorizacaoDePagamento = LotesDeTitulos.First().TitulosEmCobranca.First().SeuNumero.Split('/').First().ToInt();
                
                // Reached with no value when every checked batch is null or LotesDeTitulos is
                // empty; LoteDePixSemChave alone does not count. Nothing is cached in that case,
                // so each later read runs the derivation again and throws again until a batch is
                // set.
                if (!idAutorizacaoDePagamento.HasValue)
                    throw new Exception("O arquivo não contém o id da autorização de pagamento!");

                return idAutorizacaoDePagamento.Value;
            } 
        }

        /// <summary>
        /// Scans the own-bank batch first, then TED. Each entry's number after the last slash of
        /// NumeroDoDocumentoDoPagador is compared with idFornecedor. The first match is returned,
        /// so if both batches hold the same number the own-bank entry wins. Returns null when
        /// neither batch is set or nothing matches.
        /// </summary>
        public LoteDeDepositos.Deposito Deposito(int idFornecedor)
        {
            // Collects the non-null batches into one list so a single loop covers both, in
            // priority order.
            var lote = new List<LoteDeDepositos>();

            if (LoteDeDepositosProprioBanco != null)
                lote.Add(LoteDeDepositosProprioBanco);

            if (LoteDeTed != null)
                lote.Add(LoteDeTed);

            // Early exit when both batches are null; the loop would reach the same null result.
            if (!lote.Any())
                return null;

            foreach (var item in lote)
            {
                // A batch with a null or empty Depositos list is skipped and the search continues,
                // so the other batch is still checked.
                if (item.Depositos == null || !item.Depositos.Any())
                    continue;

                foreach (var deposito in item.Depositos)
                {
                    // Example: "123/45" gives Last "45", so idf is 45 and matches idFornecedor 45.
                    // With no slash, Split returns the whole string, so First and Last see the
                    // same text and this lookup reads the same number as the id getter.
                    var idf = deposito.SegmentoA.NumeroDoDocumentoDoPagador.Split('/').Last().ToInt();

                    if (idf == idFornecedor)
                        return deposito;
                }
            }                        

            return null;
        }

        /// <summary>
        /// Same search as Deposito, over the Pix batches: with key first, then without key. This is
        /// the only member that reads LoteDePixSemChave. The loop variable is named deposito but
        /// holds a TransferenciaPix.
        /// </summary>
        public LoteDeTransferenciasPix.TransferenciaPix TransferenciaPix(int idFornecedor)
        {
            var lote = new List<LoteDeTransferenciasPix>();

            if (LoteDePixComChave != null)
                lote.Add(LoteDePixComChave);

            if (LoteDePixSemChave != null)
                lote.Add(LoteDePixSemChave);

            if (!lote.Any())
                return null;

            foreach (var item in lote)
            {
                // A null or empty Transferencias list moves on to the next batch instead of ending
                // the search.
                if (item.Transferencias == null || !item.Transferencias.Any())
                    continue;

                foreach (var deposito in item.Transferencias)
                {
                    // Pix entries carry the matched number in the same field and under the same
                    // last-slash rule as deposits.
                    var idf = deposito.SegmentoA.NumeroDoDocumentoDoPagador.Split('/').Last().ToInt();

                    if (idf == idFornecedor)
                        return deposito;
                }
            }

            return null;
        }

        /// <summary>
        /// Walks the batches in list order and their titles in order. Each title's number after the
        /// last slash of SeuNumero is compared with idContaAPagar, and the first match wins.
        /// Returns null when the list is null or empty, or when no title matches.
        /// </summary>
        public LoteDeTitulos.TituloEmCobranca Titulo(int idContaAPagar)
        {
            if (LotesDeTitulos == null || !LotesDeTitulos.Any())
                return null;

            foreach (var item in LotesDeTitulos)
            {
                if (item.TitulosEmCobranca == null || !item.TitulosEmCobranca.Any())
                    continue;

                foreach (var boleto in item.TitulosEmCobranca)
                {
                    // Example: SeuNumero "123/789" gives idf 789 here, while the id getter reads
                    // 123 from the same text, so one field carries both numbers.
                    var idf = boleto.SeuNumero.Split('/').Last().ToInt();

                    if (idf == idContaAPagar)
                        return boleto;
                }
            }

            return null;
        }

        /// <summary>
        /// File-level header record. Nothing in the outer class reads it, so its values only travel
        /// with the object.
        /// </summary>
        public class CabecalhoDeArquivo
        {
            public int CodigoDoBanco { get; set; }
            public int CodigoDoLote { get; set; }
            public int TipoDeRegistro { get; set; }
            public int VersaoDoLayout { get; set; }
            public int TipoDeInscricaoDaEmpresa { get; set; }
            public string InscricaoDaEmpresa { get; set; }
            public string CodigoDoConvenio { get; set; }
            public int CodigoDaAgencia { get; set; }
            public string DigitoVerificadorDaAgencia { get; set; }
            /// <summary>
            /// Typed long here and in the batch headers, so account numbers above int.MaxValue
            /// (2,147,483,647) fit. The entry segments hold the recipient account as int.
            /// </summary>
            public long NumeroDaContaCorrente { get; set; }
            public string DigitoVerificadorDaConta { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string NomeDoBanco { get; set; }
            public int CodigoRemessaRetorno { get; set; }
            public DateTime DataEHoraDaGeracao { get; set; }
            public int NumeroDoArquivo { get; set; }
            public int DensidadeDeGravacao { get; set; }
        }

        /// <summary>
        /// Shape shared by the own-bank and TED batches: a header, the entries and a trailer.
        /// Deposito and the id getter read only SegmentoA of each entry.
        /// </summary>
        public class LoteDeDepositos
        {
            public CabecalhoDeLote Cabecalho { get; set; }
            /// <summary>
            /// The lookups treat null and empty alike and skip the batch, but the id getter calls
            /// First on this list directly.
            /// </summary>
            public List<Deposito> Depositos { get; set; }
            public RodapeDeLote Rodape { get; set; }

            public class CabecalhoDeLote
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public string TipoDeOperacao { get; set; }
                public int TipoDePagamento { get; set; }
                public int FormaDePagamento { get; set; }
                public int VersaoDoLayout { get; set; }
                public int TipoDeInscricaoDaEmpresa { get; set; }
                public string InscricaoDaEmpresa { get; set; }
                public string CodigoDoConvenio { get; set; }
                public int CodigoDaAgencia { get; set; }
                public string DigitoVerificadorDaAgencia { get; set; }
                public long NumeroDaContaCorrente { get; set; }
                public string DigitoVerificadorDaConta { get; set; }
                public string DigitoVerificadorDaAgenciaConta { get; set; }
                public string NomeDaEmpresa { get; set; }
                public string FinalidadeDoLote { get; set; }
                public string Historico { get; set; }
                public string EnderecoDaEmpresa { get; set; }
                public int NumeroDoLocal { get; set; }
                public string ComplementoDoEndereco { get; set; }
                public string NomeDaCidade { get; set; }
                public int Cep { get; set; }
                public string SiglaDoEstado { get; set; }
                public string Ocorrencias { get; set; }
            }

            /// <summary>
            /// One deposit entry, paired from its A and B segments. The outer class reads only
            /// SegmentoA.
            /// </summary>
            public class Deposito
            {
                public DepositoSegmentoA SegmentoA { get; set; }
                public DepositoSegmentoB SegmentoB { get; set; }
            }

            public class DepositoSegmentoA
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public int NumeroDoRegistro { get; set; }
                public string Segmento { get; set; }
                public int TipoDeMovimento { get; set; }
                public int CodigoDaInstrucao { get; set; }
                public int CodigoDaCamaraCentralizadora { get; set; }
                public int CodigoDoBancoFavorecido { get; set; }
                public int CodigoDaAgenciaFavorecida { get; set; }
                public string DigitoVerificadorDaAgenciaFavorecida { get; set; }
                public int NumeroDaContaFavorecida { get; set; }
                public string DigitoVerificadorDaContaFavorecida { get; set; }
                public string DigitoVerificadorDaAgenciaContaFavorecida { get; set; }
                public string NomeDoFavorecido { get; set; }
                /// <summary>
                /// Read as slash-separated text. The id getter takes the part before the first
                /// slash, and Deposito and TransferenciaPix take the part after the last slash.
                /// </summary>
                public string NumeroDoDocumentoDoPagador { get; set; }
                public DateTime DataDePagamento { get; set; }
                public decimal ValorDoPagamento { get; set; }
                public string TipoDeMoeda { get; set; }
                public decimal QuantidadeDeMoeda { get; set; }
                public int CodigoDaFinalidade { get; set; }
                public int AvisoAoFavorecido { get; set; }
                public string NossoNumero { get; set; }
                public DateTime DataEfetiva { get; set; }
                public decimal ValorEfetivo { get; set; }
                public int NumeroDoDocumentoNoRetorno { get; set; }
                public string InscricaoDoFavorecido { get; set; }
                public string Ocorrencias { get; set; }
            }

            /// <summary>
            /// Second segment of a deposit entry. Nothing in the outer class reads it.
            /// </summary>
            public class DepositoSegmentoB
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public int NumeroDoRegistro { get; set; }
                public string Segmento { get; set; }
                public int TipoDeInscricaoDoFavorecido { get; set; }
                public string InscricaoDoFavorecido { get; set; }
                public string EnderecoDoFavorecido { get; set; }
                public int NumeroDoLocal { get; set; }
                public string ComplementoDoEndereco { get; set; }
                public string Bairro { get; set; }
                public string NomeDaCidade { get; set; }
                public int Cep { get; set; }
                public string SiglaDoEstado { get; set; }
                public string Email { get; set; }
                public DateTime DataDeVencimento { get; set; }
                public decimal ValorDoDocumento { get; set; }
                public decimal ValorDoAbatimento { get; set; }
                public decimal ValorDoDesconto { get; set; }
                public decimal ValorDaMora { get; set; }
                public decimal ValorDaMulta { get; set; }
                public string CodigoDoDocumentoDoFavorecido { get; set; }
                public int AvisoAoFavorecido { get; set; }
            }

            /// <summary>
            /// Batch trailer with a record count and a summed amount. The outer class does not
            /// check these against Depositos, so they hold whatever values were assigned.
            /// </summary>
            public class RodapeDeLote
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public int QuantidadeDeRegistros { get; set; }
                public decimal ValorDosPagamentos { get; set; }
                public string Ocorrencias { get; set; }
            }
        }

        /// <summary>
        /// Mirrors LoteDeDepositos for Pix: the header and trailer carry the same fields, and the
        /// entries are typed TransferenciaPix.
        /// </summary>
        public class LoteDeTransferenciasPix
        {
            public CabecalhoDeLote Cabecalho { get; set; }
            public List<TransferenciaPix> Transferencias { get; set; }
            public RodapeDeLote Rodape { get; set; }

            public class CabecalhoDeLote
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public string TipoDeOperacao { get; set; }
                public int TipoDePagamento { get; set; }
                public int FormaDePagamento { get; set; }
                public int VersaoDoLayout { get; set; }
                public int TipoDeInscricaoDaEmpresa { get; set; }
                public string InscricaoDaEmpresa { get; set; }
                public string CodigoDoConvenio { get; set; }
                public int CodigoDaAgencia { get; set; }
                public string DigitoVerificadorDaAgencia { get; set; }
                public long NumeroDaContaCorrente { get; set; }
                public string DigitoVerificadorDaConta { get; set; }
                public string DigitoVerificadorDaAgenciaConta { get; set; }
                public string NomeDaEmpresa { get; set; }
                public string FinalidadeDoLote { get; set; }
                public string Historico { get; set; }
                public string EnderecoDaEmpresa { get; set; }
                public int NumeroDoLocal { get; set; }
                public string ComplementoDoEndereco { get; set; }
                public string NomeDaCidade { get; set; }
                public int Cep { get; set; }
                public string SiglaDoEstado { get; set; }
                public string Ocorrencias { get; set; }
            }

            /// <summary>
            /// One Pix entry. The lookup and the id getter read only
            /// SegmentoA.NumeroDoDocumentoDoPagador.
            /// </summary>
            public class TransferenciaPix
            {
                public TransferenciaPixSegmentoA SegmentoA { get; set; }
                public TransferenciaPixSegmentoB SegmentoB { get; set; }
            }

            public class TransferenciaPixSegmentoA
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public int NumeroDoRegistro { get; set; }
                public string Segmento { get; set; }
                public int TipoDeMovimento { get; set; }
                public int CodigoDaInstrucao { get; set; }
                public int CodigoDaCamaraCentralizadora { get; set; }
                public int CodigoDoBancoFavorecido { get; set; }
                public int CodigoDaAgenciaFavorecida { get; set; }
                public string DigitoVerificadorDaAgenciaFavorecida { get; set; }
                public int NumeroDaContaFavorecida { get; set; }
                public string DigitoVerificadorDaContaFavorecida { get; set; }
                public string DigitoVerificadorDaAgenciaContaFavorecida { get; set; }
                public string NomeDoFavorecido { get; set; }
                public string NumeroDoDocumentoDoPagador { get; set; }
                public DateTime DataDePagamento { get; set; }
                public decimal ValorDoPagamento { get; set; }
                public string TipoDeMoeda { get; set; }
                public decimal QuantidadeDeMoeda { get; set; }
                /// <summary>
                /// The only field in this segment that DepositoSegmentoA lacks; otherwise the two A
                /// segments carry the same fields.
                /// </summary>
                public string TipoDeTransferencia { get; set; }
                public int CodigoDaFinalidade { get; set; }
                public int AvisoAoFavorecido { get; set; }
                public string NossoNumero { get; set; }
                public DateTime DataEfetiva { get; set; }
                public decimal ValorEfetivo { get; set; }
                public int NumeroDoDocumentoNoRetorno { get; set; }
                public string InscricaoDoFavorecido { get; set; }
                public string Ocorrencias { get; set; }
            }

            /// <summary>
            /// Second segment of a Pix entry, holding key type, key and transaction data in place
            /// of the address block of DepositoSegmentoB. Nothing in the outer class reads it.
            /// </summary>
            public class TransferenciaPixSegmentoB
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public int NumeroDoRegistro { get; set; }
                public string Segmento { get; set; }
                public string TipoDeChave { get; set; }
                public int TipoDeInscricaoDoFavorecido { get; set; }
                public string InscricaoDoFavorecido { get; set; }
                public string UidTransacao { get; set; }
                public string InformacaoEntreUsuarios { get; set; }
                public string ChavePix { get; set; }
            }

            public class RodapeDeLote
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public int QuantidadeDeRegistros { get; set; }
                public decimal ValorDosPagamentos { get; set; }
                public string Ocorrencias { get; set; }
            }
        }

        /// <summary>
        /// Unlike the other batches, each title is a single flat record with no A/B segments, so
        /// the lookups read SeuNumero straight from the entry.
        /// </summary>
        public class LoteDeTitulos
        {
            public CabecalhoDeLote Cabecalho { get; set; }
            public List<TituloEmCobranca> TitulosEmCobranca { get; set; }
            public RodapeDeLote Rodape { get; set; }

            public class CabecalhoDeLote
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public string TipoDeOperacao { get; set; }
                public int TipoDePagamento { get; set; }
                public int FormaDePagamento { get; set; }
                public int VersaoDoLayout { get; set; }
                public int TipoDeInscricaoDaEmpresa { get; set; }
                public string InscricaoDaEmpresa { get; set; }
                public string CodigoDoConvenio { get; set; }
                public int CodigoDaAgencia { get; set; }
                public string DigitoVerificadorDaAgencia { get; set; }
                public long NumeroDaContaCorrente { get; set; }
                public string DigitoVerificadorDaConta { get; set; }
                public string DigitoVerificadorDaAgenciaConta { get; set; }
                public string NomeDaEmpresa { get; set; }
                public string FinalidadeDoLote { get; set; }
                public string Historico { get; set; }
                public string EnderecoDaEmpresa { get; set; }
                public int NumeroDoLocal { get; set; }
                public string ComplementoDoEndereco { get; set; }
                public string NomeDaCidade { get; set; }
                public int Cep { get; set; }
                public string SiglaDoEstado { get; set; }
                public string Ocorrencias { get; set; }
            }

            /// <summary>
            /// One title entry. The outer class reads only SeuNumero; the other fields are carried
            /// as assigned.
            /// </summary>
            public class TituloEmCobranca
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public int NumeroDoRegistro { get; set; }
                public string Segmento { get; set; }
                public int TipoDeMovimento { get; set; }
                public int CodigoDaInstrucao { get; set; }
                public string CodigoDeBarras { get; set; }
                public string TipoDeInscricaoDoFavorecido { get; set; }
                public string InscricaoDoFavorecido { get; set; }
                public string NomeDoFavorecido { get; set; }
                public string TipoDeInscricaoDoBeneficiarioFinal { get; set; }
                public string InscricaoDoBeneficiarioFinal { get; set; }
                public string NomeDoBeneficiarioFinal { get; set; }
                public DateTime DataDeVencimento { get; set; }
                public decimal ValorNominalDoTitulo { get; set; }
                public decimal ValorDosDescontos { get; set; }
                public decimal ValorDosAcrescimos { get; set; }
                public DateTime DataDePagamento { get; set; }
                public decimal ValorDoPagamento { get; set; }
                /// <summary>
                /// Slash-separated text. The part before the first slash feeds the id getter, for
                /// the first title only, and the part after the last slash is matched by Titulo.
                /// </summary>
                public string SeuNumero { get; set; }
                public int CodigoDaMoeda { get; set; }
                public string NossoNumero { get; set; }
                public string Ocorrencias { get; set; }
            }

            /// <summary>
            /// Title batch trailer, with the same fields as the other batch trailers and likewise
            /// not checked against the entries.
            /// </summary>
            public class RodapeDeLote
            {
                public int CodigoDoBanco { get; set; }
                public int CodigoDoLote { get; set; }
                public int TipoDeRegistro { get; set; }
                public int QuantidadeDeRegistros { get; set; }
                public decimal ValorDosPagamentos { get; set; }
                public string Ocorrencias { get; set; }
            }
        }

        /// <summary>
        /// File trailer with batch and record counts. They are stored as assigned and neither
        /// computed nor checked by the outer class.
        /// </summary>
        public class RodapeDeArquivo
        {
            public int CodigoDoBanco { get; set; }
            public int CodigoDoLote { get; set; }
            public int TipoDeRegistro { get; set; }
            public int QuantidadeDeLotes { get; set; }
            public int QuantidadeDeRegistros { get; set; }
            public int QuantidadeDeContasParaConciliacao { get; set; }
        }
    }
}
