/*
 * Holds one import batch made of a header, numbered items and numbered errors. The header records
 * the type, user, business unit, ledger account, transaction date and a semicolon-separated
 * summary of declared totals. Each item carries one raw semicolon-separated line and exposes three
 * cached typed views over it: one for clients and suppliers, one for payables and one for
 * receivables. The caller uses whichever view matches the batch. The Valida methods read
 * repository data, append errors, and write resolved ids and stored BOs back onto those views. The
 * Cria, Altera, Ids...AExcluir and Contabiliza members then read what validation left there, so
 * validation must run first on the same instance. Items and errors follow later changes of the
 * header's Id and repository through PropertyChanged handlers hooked up when they are added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Constants.Enums;
using Constants;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using Infra;
using Infra.Service;
using Infra.TypeExtension;

namespace Domain.Integracao
{
    /// <summary>
    ///     Contas à pagar e a receber.
    /// </summary>
    public class ImportacaoDeDadosBO : BasicBO
    {
        /// <summary>
        /// Backing fields for the header properties below. Atualiza fills them from the DTO through
        /// the setters, so each assignment that changes a value raises PropertyChanged under its
        /// JsonLabels name.
        /// </summary>
        private string tipo;
        private DateTime dataEHora;
        private int idUsuario;
        /// <summary>
        /// Nullable, yet both title validations call .Value on it to fetch stored titles, and every
        /// created or changed title copies it unchanged. The header must therefore carry a business
        /// unit before payables or receivables are validated.
        /// </summary>
        private int? idUnidadeDeNegocio;
        /// <summary>
        /// Ledger account for the import side of each posting. It is debited for payables, credited
        /// for receivables, and used on both sides of the interest-provision posting.
        /// </summary>
        private int idContaContabil;
        /// <summary>
        /// Its date part becomes the emission date of every payable created or changed here, and
        /// through that the reference date of the payable postings. Receivables use today's date
        /// instead.
        /// </summary>
        private DateTime dataDaTransacao;
        /// <summary>
        /// Raw summary text. The title validations split it at ';' through SumarioDeContasAPagar or
        /// SumarioDeContasAReceber, then compare the declared count and sums with what the items
        /// produced.
        /// </summary>
        private string sumario;

        public string Tipo
        {
            get { return tipo; }
            set
            {
                // Setters compare before they assign, so notifications fire only on real changes,
                // which the Item and Erro subscribers depend on.
                if (string.Equals(tipo, value, StringComparison.Ordinal))
                    return;

                tipo = value;
                // JsonLabels supplies the property name. The Item and Erro handlers act only on
                // the literal names Id and Repositorio, so changes to header fields like this one
                // leave the subscribers untouched.
                NotifyPropertyChanged(JsonLabels.Tipo);
            }
        }

        public DateTime DataEHora
        {
            get { return dataEHora; }
            set
            {
                // DateTime equality compares ticks only. Two values that differ only in
                // DateTimeKind count as equal and raise no notification.
                if (DateTime.Equals(dataEHora, value))
                    return;

                dataEHora = value;
                NotifyPropertyChanged(JsonLabels.DataEHora);
            }
        }

        public int IdUsuario
        {
            get { return idUsuario; }
            set
            {
                if (idUsuario == value)
                    return;

                idUsuario = value;
                NotifyPropertyChanged(JsonLabels.IdUsuario);
            }
        }

        public int? IdUnidadeDeNegocio
        {
            get { return idUnidadeDeNegocio; }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against a value as
                // different, so clearing a business unit that was set still notifies.
                if (Nullable.Equals(idUnidadeDeNegocio, value))
                    return;

                idUnidadeDeNegocio = value;
                NotifyPropertyChanged(JsonLabels.IdUnidadeDeNegocio);
            }
        }

        public int IdContaContabil
        {
            get { return idContaContabil; }
            set
            {
                if (idContaContabil == value)
                    return;

                idContaContabil = value;
                NotifyPropertyChanged(JsonLabels.IdContaContabil);
            }
        }

        public DateTime DataDaTransacao
        {
            get { return dataDaTransacao; }
            set
            {
                if (DateTime.Equals(dataDaTransacao, value))
                    return;

                dataDaTransacao = value;
                NotifyPropertyChanged(JsonLabels.DataDaTransacao);
            }
        }

        public string Sumario
        {
            get { return sumario; }
            set
            {
                if (string.Equals(sumario, value, StringComparison.Ordinal))
                    return;

                sumario = value;
                NotifyPropertyChanged(JsonLabels.Sumario);
            }
        }

        /// <summary>
        /// Filled through AdicionaItem, AdicionaItens or Atualiza. An item added straight to this
        /// list is not given the header's Id and repository and does not follow later header
        /// changes.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();

        /// <summary>
        /// Validation only appends here and each run restarts its numbering at 1. Running a Valida
        /// method twice on the same instance leaves two sets of errors whose numbers repeat.
        /// </summary>
        public List<Erro> Erros { get; } = new List<Erro>();

        /// <summary>
        /// Deletion ids come from Id, which is filled only when validation matched an existing
        /// record. Items that were not matched keep 0.
        /// </summary>
        public List<int> IdsDeClientesFornecedoresAExcluir
        {
            // Recomputed on every read from the current items. Reading ClienteFornecedor here
            // builds and caches that view for any item that had not parsed it yet.
            get
            {
                var clientesFornecedoresAtualizados = Itens.Select(i => i.ClienteFornecedor);
                // Exact, case-sensitive match on the trimmed operation text, so an item whose
                // operation is null or anything else is left out. Example: items with EXCLUSAO,
                // INCLUSAO and EXCLUSAO give a list of two ids, in item order.
                return clientesFornecedoresAtualizados
                    .Where(c => c.Operacao == "EXCLUSAO")
                    .Select(c => c.Id)
                    .ToList();
            }
        }

        /// <summary>
        /// Every item is inspected, so each item's line is parsed as a payable. This relies on
        /// validation having attached ContaAPagarBO to every deletion. An item without it would
        /// fail here.
        /// </summary>
        public List<int> IdsDeContasAPagarAExcluir
        {
            get
            {
                // Rebuilt on every read and kept in item order. IsExclusao filters on the trimmed
                // operation text at position 1 of each line.
                var contasAPagarAtualizados = Itens.Select(i => i.ContaAPagar);
                return contasAPagarAtualizados
                    .Where(c => c.IsExclusao)
                    .Select(c => c.ContaAPagarBO.Id)
                    .ToList();
            }
        }

        public List<int> IdsDeContasAReceberAExcluir
        {
            get
            {
                // Receivable counterpart of the payable list. Deletions are picked through
                // IsExclusao, and their ids come from the stored ContaAReceberBO that
                // ValidaContasAReceber attaches when the title exists and has no receipts.
                var contasAReceberAtualizados = Itens.Select(i => i.ContaAReceber);
                return contasAReceberAtualizados
                    .Where(c => c.IsExclusao)
                    .Select(c => c.ContaAReceberBO.Id)
                    .ToList();
            }
        }

        /// <summary>
        /// Both protest values are read from system parameters on every access and are never
        /// cached.
        /// </summary>
        public bool IsProtestar => repositorio.ParametrosDeSistema.ValorDeParametroAsBool("IS_PROTESTAR_VISIVEL");

        /// <summary>
        /// An int parameter read on every access. adapta reads it only when IsProtestar is true and
        /// otherwise stores 0.
        /// </summary>
        public int DiasProtesto => repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DIAS_PROTESTO");



        /// <summary>
        /// One line of the batch: its position (Sequencia), its raw text (Dados) and the import it
        /// belongs to. The same text can be read as a client/supplier, a payable or a receivable,
        /// and each view is built once, on first read.
        /// </summary>
        public class Item : BasicBO
        {
            /// <summary>
            /// Cached views over Dados, each null until its property is first read. The Valida
            /// methods store resolved ids and stored BOs on them, and the later steps read those
            /// values back through the same instances.
            /// </summary>
            private ClienteFornecedor clienteFornecedor;
            private ContaAPagar contaAPagar;
            private ContaAReceber contaAReceber;
            /// <summary>
            /// Header Id copied in AdicionaItem and refreshed by ImportacaoChanged whenever the
            /// header's Id changes.
            /// </summary>
            private int idImportacao;
            /// <summary>
            /// Position of the line within the batch. Every error raised for the line records this
            /// value as its SequenciaDoItem.
            /// </summary>
            private int sequencia;
            /// <summary>
            /// Raw line text. Each view splits it at ';' when the view is built.
            /// </summary>
            private string dados;

            public int IdImportacao
            {
                get { return idImportacao; }
                set
                {
                    if (idImportacao == value)
                        return;

                    idImportacao = value;
                    NotifyPropertyChanged(JsonLabels.IdImportacao);
                }
            }

            public int Sequencia
            {
                get { return sequencia; }
                set
                {
                    if (sequencia == value)
                        return;

                    sequencia = value;
                    NotifyPropertyChanged(JsonLabels.Sequencia);
                }
            }

            public string Dados
            {
                get { return dados; }
                set
                {
                    if (string.Equals(dados, value, StringComparison.Ordinal))
                        return;

                    dados = value;
                    NotifyPropertyChanged(JsonLabels.Dados);
                }
            }

            /// <summary>
            /// Created lazily and kept, so the parsed fields and any values assigned later (Id,
            /// IdMunicipio) survive between validation and creation. The split reflects Dados at
            /// first access, and later changes to Dados are not seen.
            /// </summary>
            public ClienteFornecedor ClienteFornecedor
            {
                get
                {
                    if (clienteFornecedor != null)
                        return clienteFornecedor;

                    // The assignment expression stores the new view in the field and returns it,
                    // so the first read both builds and caches the view.
                    return clienteFornecedor = new ClienteFornecedor(this);
                }
            }

            /// <summary>
            /// Lazily built and cached in the same way. The IdFornecedor, IdAnoAgricola and
            /// ContaAPagarBO set during validation live on this instance.
            /// </summary>
            public ContaAPagar ContaAPagar
            {
                get
                {
                    if (contaAPagar != null)
                        return contaAPagar;

                    // Built from the item itself, so the view can report the item's Sequencia
                    // through its Item property.
                    return contaAPagar = new ContaAPagar(this);
                }
            }

            /// <summary>
            /// Same lazy caching as the other two views. ValidaContasAReceber stores IdCliente,
            /// IdAnoAgricola and ContaAReceberBO on this instance, and CriaContaAReceber,
            /// AlteraContasAReceber and ContabilizaContasAReceber read them back.
            /// </summary>
            public ContaAReceber ContaAReceber
            {
                get
                {
                    if (contaAReceber != null)
                        return contaAReceber;

                    return contaAReceber = new ContaAReceber(this);
                }
            }

            /// <summary>
            /// Keeps the item in step with its import. A change of the import's Id or Repository is
            /// copied here through the PropertyChanged subscription made in AdicionaItem.
            /// </summary>
            public void ImportacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                // Property names other than Id and Repositorio fall through the switch and change
                // nothing on the item.
                switch (e.PropertyName)
                {
                    case "Id":
                        // Only AdicionaItem hooks this handler, and always on an
                        // ImportacaoDeDadosBO, so the as-cast finds the header. The value goes
                        // through the IdImportacao setter, which notifies only when it differs.
                        IdImportacao = (sender as ImportacaoDeDadosBO).Id;
                        break;
                    case "Repositorio":
                        // Writes the inherited repositorio field directly from the header's
                        // Repositorio property.
                        repositorio = (sender as ImportacaoDeDadosBO).Repositorio;
                        break;
                }
            }
        }

        /// <summary>
        /// One validation message. Sequencia is its number within a single Valida run,
        /// SequenciaDoItem points at the offending line, and IdImportacao links it to the header
        /// once the header has an Id.
        /// </summary>
        public class Erro : BasicBO
        {
            private int idImportacao;
            /// <summary>
            /// Null for batch-level errors such as summary mismatches. Otherwise it holds the
            /// Sequencia of the item whose line failed.
            /// </summary>
            private int? sequenciaDoItem;
            /// <summary>
            /// Counted from 1 within each Valida call, across item errors and summary errors alike.
            /// </summary>
            private int sequencia;
            /// <summary>
            /// Portuguese message text built by the Valida methods. It sometimes embeds the
            /// offending value, such as an operation, e-mail or id.
            /// </summary>
            private string descricaoDoErro;

            public int IdImportacao
            {
                get { return idImportacao; }
                set
                {
                    if (idImportacao == value)
                        return;

                    idImportacao = value;
                    NotifyPropertyChanged(JsonLabels.IdImportacao);
                }
            }

            public int? SequenciaDoItem
            {
                get { return sequenciaDoItem; }
                set
                {
                    if (Nullable.Equals(sequenciaDoItem, value))
                        return;

                    sequenciaDoItem = value;
                    NotifyPropertyChanged(JsonLabels.SequenciaDoItem);
                }
            }

            public int Sequencia
            {
                get { return sequencia; }
                set
                {
                    if (sequencia == value)
                        return;

                    sequencia = value;
                    NotifyPropertyChanged(JsonLabels.Sequencia);
                }
            }

            public string DescricaoDoErro
            {
                get { return descricaoDoErro; }
                set
                {
                    if (string.Equals(descricaoDoErro, value, StringComparison.Ordinal))
                        return;

                    descricaoDoErro = value;
                    NotifyPropertyChanged(JsonLabels.DescricaoDoErro);
                }
            }

            /// <summary>
            /// Pass null for the item sequence when the error belongs to the whole batch, such as a
            /// summary mismatch.
            /// </summary>
            public Erro(int sequencia, int? sequenciaDoItem, string descricao)
            {
                // Only these three fields are set here. IdImportacao and the repository are
                // supplied afterwards by AdicionaErro.
                Sequencia = sequencia;
                SequenciaDoItem = sequenciaDoItem;
                DescricaoDoErro = descricao;
            }

            /// <summary>
            /// Hooked by AdicionaErro, so an error recorded before the header is saved picks up the
            /// header's Id once it is assigned.
            /// </summary>
            public void ImportacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        IdImportacao = (sender as ImportacaoDeDadosBO).Id;
                        break;
                    case "Repositorio":
                        repositorio = (sender as ImportacaoDeDadosBO).Repositorio;
                        break;
                }
            }
        }

        /// <summary>
        /// Client/supplier view of an item's line, reading 27 positions numbered 0 to 26.
        /// Validation writes back two values: Id for a matched stored record and IdMunicipio for a
        /// matched municipality.
        /// </summary>
        public class ClienteFornecedor
        {
            /// <summary>
            /// Split parts of Dados, or null for an empty line. Every getter guards both the null
            /// and an array too short for its position.
            /// </summary>
            private readonly string[] campos;

            public Item Item { get; }

            /// <summary>
            /// Delegates to the item, so the view and the errors it causes share one line number.
            /// </summary>
            public int Sequencia => this.Item.Sequencia;

            /// <summary>
            /// Stays 0 unless ValidaClientesFornecedores finds a stored record with the same
            /// country and tax id for an ALTERACAO or EXCLUSAO line. AlteraClientesFornecedores and
            /// IdsDeClientesFornecedoresAExcluir read it.
            /// </summary>
            public int Id { get; set; }

            /// <summary>
            /// The field is read from position 0. Empty or whitespace-only fields, and lines too
            /// short to have the position, all read as null. Every other value is trimmed.
            /// </summary>
            public string Operacao => campos != null && campos.Length > 0 && !string.IsNullOrWhiteSpace(campos[0])
                ? campos[0].Trim()
                : default(string);

            /// <summary>
            /// Trimmed on every read. Example: a line starting "INCLUSAO; ALFA LTDA ;" gives
            /// Operacao "INCLUSAO" and Nome "ALFA LTDA".
            /// </summary>
            public string Nome => campos != null && campos.Length > 1 && !string.IsNullOrWhiteSpace(campos[1])
                ? campos[1].Trim()
                : default(string);

            /// <summary>
            /// Required by validation and limited to 60 characters after trimming, like Nome.
            /// </summary>
            public string NomeFantasia => campos != null && campos.Length > 2 && !string.IsNullOrWhiteSpace(campos[2])
                ? campos[2].Trim()
                : default(string);

            /// <summary>
            /// Kept as text. Validation allows only "0" or "1": "1" selects the CNPJ rules and "0"
            /// selects the CPF rules.
            /// </summary>
            public string Juridica => campos != null && campos.Length > 3 && !string.IsNullOrWhiteSpace(campos[3])
                ? campos[3].Trim()
                : default(string);

            /// <summary>
            /// Validated only when Juridica is "1". adapta copies it as read, whatever the person
            /// type.
            /// </summary>
            public string Cnpj => campos != null && campos.Length > 4 && !string.IsNullOrWhiteSpace(campos[4])
                ? campos[4].Trim()
                : default(string);

            /// <summary>
            /// Validated only when Juridica is "0". For a legal entity the value is neither checked
            /// nor cleared, and adapta copies it as read.
            /// </summary>
            public string Cpf => campos != null && campos.Length > 5 && !string.IsNullOrWhiteSpace(campos[5])
                ? campos[5].Trim()
                : default(string);

            /// <summary>
            /// Must be exactly three characters. Together with the CNPJ or CPF it forms the key
            /// compared with each stored record's CodigoIsoDoPais and CnpjCpf.
            /// </summary>
            public string Pais => campos != null && campos.Length > 6 && !string.IsNullOrWhiteSpace(campos[6])
                ? campos[6].Trim()
                : default(string);

            /// <summary>
            /// Optional, up to 20 characters.
            /// </summary>
            public string InscricaoEstadual => campos != null && campos.Length > 7 && !string.IsNullOrWhiteSpace(campos[7])
                ? campos[7].Trim()
                : default(string);

            /// <summary>
            /// May hold several addresses separated by commas. The whole text is capped at 255
            /// characters, and every piece is also checked on its own.
            /// </summary>
            public string Email => campos != null && campos.Length > 8 && !string.IsNullOrWhiteSpace(campos[8])
                ? campos[8].Trim()
                : default(string);

            public string Logradouro => campos != null && campos.Length > 9 && !string.IsNullOrWhiteSpace(campos[9])
                ? campos[9].Trim()
                : default(string);

            public string Numero => campos != null && campos.Length > 10 && !string.IsNullOrWhiteSpace(campos[10])
                ? campos[10].Trim()
                : default(string);

            public string Complemento => campos != null && campos.Length > 11 && !string.IsNullOrWhiteSpace(campos[11])
                ? campos[11].Trim()
                : default(string);

            public string Bairro => campos != null && campos.Length > 12 && !string.IsNullOrWhiteSpace(campos[12])
                ? campos[12].Trim()
                : default(string);

            /// <summary>
            /// Optional. When present it must be numeric and exactly 8 characters long, as in
            /// "12345678".
            /// </summary>
            public string Cep => campos != null && campos.Length > 13 && !string.IsNullOrWhiteSpace(campos[13])
                ? campos[13].Trim()
                : default(string);

            /// <summary>
            /// The three phone fields and the fax are optional and limited to 14 characters each.
            /// Their content is not checked.
            /// </summary>
            public string Telefone => campos != null && campos.Length > 14 && !string.IsNullOrWhiteSpace(campos[14])
                ? campos[14].Trim()
                : default(string);

            public string Telefone1 => campos != null && campos.Length > 15 && !string.IsNullOrWhiteSpace(campos[15])
                ? campos[15].Trim()
                : default(string);

            public string Telefone2 => campos != null && campos.Length > 16 && !string.IsNullOrWhiteSpace(campos[16])
                ? campos[16].Trim()
                : default(string);

            public string Fax => campos != null && campos.Length > 17 && !string.IsNullOrWhiteSpace(campos[17])
                ? campos[17].Trim()
                : default(string);

            public string Rg => campos != null && campos.Length > 18 && !string.IsNullOrWhiteSpace(campos[18])
                ? campos[18].Trim()
                : default(string);

            /// <summary>
            /// Both role flags must be "0" or "1", and nothing requires either of them to be "1".
            /// CriaClientesFornecedores assigns the client ledger account only when this flag is
            /// "1".
            /// </summary>
            public string IsCliente => campos != null && campos.Length > 19 && !string.IsNullOrWhiteSpace(campos[19])
                ? campos[19].Trim()
                : default(string);

            /// <summary>
            /// Same rule as IsCliente. A "1" here makes CriaClientesFornecedores attach the
            /// supplier ledger account.
            /// </summary>
            public string IsFornecedor => campos != null && campos.Length > 20 && !string.IsNullOrWhiteSpace(campos[20])
                ? campos[20].Trim()
                : default(string);

            /// <summary>
            /// adapta stores it as true only for "1".
            /// </summary>
            public string Ativo => campos != null && campos.Length > 21 && !string.IsNullOrWhiteSpace(campos[21])
                ? campos[21].Trim()
                : default(string);

            /// <summary>
            /// Optional, up to 20 characters.
            /// </summary>
            public string InscricaoMunicipal => campos != null && campos.Length > 22 && !string.IsNullOrWhiteSpace(campos[22])
                ? campos[22].Trim()
                : default(string);

            /// <summary>
            /// Seven digits matched against the municipalities' CodigoIBGE. On a match, validation
            /// stores that municipality's Id in IdMunicipio.
            /// </summary>
            public string CodigoMunicipio => campos != null && campos.Length > 23 && !string.IsNullOrWhiteSpace(campos[23])
                ? campos[23].Trim()
                : default(string);

            /// <summary>
            /// Stays 0 until validation resolves CodigoMunicipio. adapta copies it as it is, so a
            /// line that failed the municipality check carries 0.
            /// </summary>
            public int IdMunicipio { get; set; }

            /// <summary>
            /// Required for clients and suppliers and checked against the configured options.
            /// adapta copies the text.
            /// </summary>
            public string FormaDeCobranca => campos != null && campos.Length > 24 && !string.IsNullOrWhiteSpace(campos[24])
                ? campos[24].Trim()
                : default(string);

            /// <summary>
            /// Optional and checked the same way as Email: comma-separated, each piece validated,
            /// with a 255-character cap on the whole.
            /// </summary>
            public string EmailNotificacaoPagamentos => campos != null && campos.Length > 25 && !string.IsNullOrWhiteSpace(campos[25])
                ? campos[25].Trim()
                : default(string);

            public string EmailNFe => campos != null && campos.Length > 26 && !string.IsNullOrWhiteSpace(campos[26])
                ? campos[26].Trim()
                : default(string);

            /// <summary>
            /// The split happens once, here. The getters only index into the stored array.
            /// </summary>
            public ClienteFornecedor(Item item)
            {
                this.Item = item;
                // The line is split on ';' with empty entries kept, so field positions stay fixed
                // even when some are blank. An empty line leaves campos null and every field null.
                this.campos = string.IsNullOrEmpty(item.Dados)
                    ? null
                    : item.Dados.Split(new[] { ';' }, StringSplitOptions.None);
            }
        }

        /// <summary>
        /// Payable view of an item's line, reading positions 1 to 20. Validation writes back
        /// IdFornecedor, IdAnoAgricola and, for changes and deletions, the stored ContaAPagarBO.
        /// CriaContaAPagar writes a new BO for inclusions.
        /// </summary>
        public class ContaAPagar
        {
            /// <summary>
            /// Same splitting rule as the client view: null for an empty line, otherwise every part
            /// with blanks kept.
            /// </summary>
            private readonly string[] campos;

            public Item Item { get; }

            public int Sequencia => this.Item.Sequencia;

            /// <summary>
            /// Positions in payable and receivable lines start at 1. Position 0 is not read by
            /// these classes.
            /// </summary>
            public string Operacao => campos != null && campos.Length > 1 && !string.IsNullOrWhiteSpace(campos[1])
                ? campos[1].Trim()
                : default(string);

            /// <summary>
            /// Origin id of the title in the sending system, kept as text. Validation requires at
            /// most 10 numeric characters, and its ToInt value is the key used to find stored
            /// titles with origin "Integracao".
            /// </summary>
            public string IdOrigem => campos != null && campos.Length > 2 && !string.IsNullOrWhiteSpace(campos[2])
                ? campos[2].Trim()
                : default(string);

            /// <summary>
            /// Must be one of the companies that ListaEmpresasPermitidas returns. adapta stores its
            /// ToInt value.
            /// </summary>
            public string IdEmpresa => campos != null && campos.Length > 3 && !string.IsNullOrWhiteSpace(campos[3])
                ? campos[3].Trim()
                : default(string);

            /// <summary>
            /// Optional on payables. When present it takes priority over the CPF and must pass the
            /// full CNPJ checks.
            /// </summary>
            public string Cnpj => campos != null && campos.Length > 4 && !string.IsNullOrWhiteSpace(campos[4])
                ? campos[4].Trim()
                : default(string);

            public string Cpf => campos != null && campos.Length > 5 && !string.IsNullOrWhiteSpace(campos[5])
                ? campos[5].Trim()
                : default(string);

            /// <summary>
            /// Required and exactly three characters. The supplier is looked up only when the
            /// country is valid.
            /// </summary>
            public string Pais => campos != null && campos.Length > 6 && !string.IsNullOrWhiteSpace(campos[6])
                ? campos[6].Trim()
                : default(string);

            /// <summary>
            /// Written by ValidaContasAPagar from the emission date. It stays 0 when that lookup is
            /// not reached or fails.
            /// </summary>
            private int idAnoAgricola;

            public int IdAnoAgricola
            {
                get { return idAnoAgricola; }
                set { idAnoAgricola = value; }
            }

            /// <summary>
            /// Emission date from the line. It is accepted when it is later than today minus ten
            /// years and not later than today.
            /// </summary>
            public string DataEmissao => campos != null && campos.Length > 7 && !string.IsNullOrWhiteSpace(campos[7])
                ? campos[7].Trim()
                : default(string);

            /// <summary>
            /// Due date. Validation parses it with FormatAndParse, while adapta converts it with
            /// the fixed pattern dd/MM/yyyy, so both conversions must accept the same text.
            /// </summary>
            public string DataVencimento => campos != null && campos.Length > 8 && !string.IsNullOrWhiteSpace(campos[8])
                ? campos[8].Trim()
                : default(string);

            /// <summary>
            /// Optional, up to 50 characters. ContabilizaContasAPagar prefixes it with "DOC." for
            /// the posting history.
            /// </summary>
            public string NumeroDocumento => campos != null && campos.Length > 9 && !string.IsNullOrWhiteSpace(campos[9])
                ? campos[9].Trim()
                : default(string);

            /// <summary>
            /// Optional, up to 10 characters.
            /// </summary>
            public string NumeroParcela => campos != null && campos.Length > 10 && !string.IsNullOrWhiteSpace(campos[10])
                ? campos[10].Trim()
                : default(string);

            /// <summary>
            /// Currency id as text. Only id 1 passes, and it must also exist among the listed
            /// currencies.
            /// </summary>
            public string IdMoeda => campos != null && campos.Length > 11 && !string.IsNullOrWhiteSpace(campos[11])
                ? campos[11].Trim()
                : default(string);

            /// <summary>
            /// Optional. It is checked for length, decimal form and sign, but adapta does not copy
            /// it.
            /// </summary>
            public string TaxaDeCambioInicial => campos != null && campos.Length > 12 && !string.IsNullOrWhiteSpace(campos[12])
                ? campos[12].Trim()
                : default(string);

            /// <summary>
            /// Must be a decimal greater than zero. This is the amount posted to the ledger for the
            /// title.
            /// </summary>
            public string ValorPrincipal => campos != null && campos.Length > 13 && !string.IsNullOrWhiteSpace(campos[13])
                ? campos[13].Trim()
                : default(string);

            /// <summary>
            /// Total declared for the title. adapta stores it as the BO's Valor.
            /// </summary>
            public string ValorTotal => campos != null && campos.Length > 14 && !string.IsNullOrWhiteSpace(campos[14])
                ? campos[14].Trim()
                : default(string);

            /// <summary>
            /// Provisioned interest, zero or more. A positive value also produces the
            /// interest-provision posting.
            /// </summary>
            public string ValorDosJurosProvisionados => campos != null && campos.Length > 15 && !string.IsNullOrWhiteSpace(campos[15])
                ? campos[15].Trim()
                : default(string);

            /// <summary>
            /// Optional for payables, unlike in the client view.
            /// </summary>
            public string FormaDeCobranca => campos != null && campos.Length > 16 && !string.IsNullOrWhiteSpace(campos[16])
                ? campos[16].Trim()
                : default(string);

            /// <summary>
            /// Optional. When present it must be 44 numeric characters.
            /// </summary>
            public string CodigoDeBarras => campos != null && campos.Length > 17 && !string.IsNullOrWhiteSpace(campos[17])
                ? campos[17].Trim()
                : default(string);

            /// <summary>
            /// Optional, up to 150 characters.
            /// </summary>
            public string Observacoes => campos != null && campos.Length > 18 && !string.IsNullOrWhiteSpace(campos[18])
                ? campos[18].Trim()
                : default(string);

            public string IdContaCorrente => campos != null && campos.Length > 19 && !string.IsNullOrWhiteSpace(campos[19])
                ? campos[19].Trim()
                : default(string);

            public string DataDeReferencia => campos != null && campos.Length > 20 && !string.IsNullOrWhiteSpace(campos[20])
                ? campos[20].Trim()
                : default(string);

            /// <summary>
            /// Id of the stored client/supplier matched by country and tax id. It is 0 when no
            /// match was made, and adapta copies it either way.
            /// </summary>
            public int IdFornecedor { get; set; }

            /// <summary>
            /// Operations are compared case-sensitively after trimming, so "inclusao" is neither an
            /// inclusion nor a change.
            /// </summary>
            public bool IsInclusao => !string.IsNullOrEmpty(Operacao) && Operacao == "INCLUSAO";

            public bool IsAlteracao => !string.IsNullOrEmpty(Operacao) && Operacao == "ALTERACAO";

            public bool IsExclusao => !string.IsNullOrEmpty(Operacao) && Operacao == "EXCLUSAO";

            /// <summary>
            /// Holds the stored title attached by ValidaContasAPagar for ALTERACAO and EXCLUSAO
            /// lines that pass, or the new BO built by CriaContaAPagar for INCLUSAO lines. It is
            /// null otherwise.
            /// </summary>
            public ContaAPagarBO ContaAPagarBO { get; set; }

            /// <summary>
            /// The view keeps the item, so Sequencia always reflects the item's current value.
            /// </summary>
            public ContaAPagar(Item item)
            {
                this.Item = item;
                this.campos = string.IsNullOrEmpty(item.Dados)
                    ? null
                    : item.Dados.Split(new[] { ';' }, StringSplitOptions.None);
            }
        }

        /// <summary>
        /// Receivable view of an item's line. Positions 1 to 12 follow the payable layout.
        /// Principal, interest, fine, other additions, discounts, total and observations then
        /// follow at positions 13 to 19.
        /// </summary>
        public class ContaAReceber
        {
            private readonly string[] campos;

            public Item Item { get; }

            public int Sequencia => this.Item.Sequencia;

            /// <summary>
            /// Read from position 1, as in the payable view, so both views give the same operation
            /// for the same line.
            /// </summary>
            public string Operacao => campos != null && campos.Length > 1 && !string.IsNullOrWhiteSpace(campos[1])
                ? campos[1].Trim()
                : default(string);

            /// <summary>
            /// Position 2, the same position the payable view's IdOrigem reads.
            /// </summary>
            public string IdOrigem => campos != null && campos.Length > 2 && !string.IsNullOrWhiteSpace(campos[2])
                ? campos[2].Trim()
                : default(string);

            public string IdEmpresa => campos != null && campos.Length > 3 && !string.IsNullOrWhiteSpace(campos[3])
                ? campos[3].Trim()
                : default(string);

            public string Cnpj => campos != null && campos.Length > 4 && !string.IsNullOrWhiteSpace(campos[4])
                ? campos[4].Trim()
                : default(string);

            public string Cpf => campos != null && campos.Length > 5 && !string.IsNullOrWhiteSpace(campos[5])
                ? campos[5].Trim()
                : default(string);

            public string Pais => campos != null && campos.Length > 6 && !string.IsNullOrWhiteSpace(campos[6])
                ? campos[6].Trim()
                : default(string);

            /// <summary>
            /// Set by ValidaContasAReceber from the emission date. It stays 0 when the year is not
            /// resolved.
            /// </summary>
            private int idAnoAgricola;

            public int IdAnoAgricola
            {
                get { return idAnoAgricola; }
                set { idAnoAgricola = value; }
            }

            public string DataEmissao => campos != null && campos.Length > 7 && !string.IsNullOrWhiteSpace(campos[7])
                ? campos[7].Trim()
                : default(string);

            public string DataVencimento => campos != null && campos.Length > 8 && !string.IsNullOrWhiteSpace(campos[8])
                ? campos[8].Trim()
                : default(string);

            public string NumeroDocumento => campos != null && campos.Length > 9 && !string.IsNullOrWhiteSpace(campos[9])
                ? campos[9].Trim()
                : default(string);

            public string NumeroParcela => campos != null && campos.Length > 10 && !string.IsNullOrWhiteSpace(campos[10])
                ? campos[10].Trim()
                : default(string);

            public string IdMoeda => campos != null && campos.Length > 11 && !string.IsNullOrWhiteSpace(campos[11])
                ? campos[11].Trim()
                : default(string);

            public string TaxaDeCambioInicial => campos != null && campos.Length > 12 && !string.IsNullOrWhiteSpace(campos[12])
                ? campos[12].Trim()
                : default(string);

            public string ValorPrincipal => campos != null && campos.Length > 13 && !string.IsNullOrWhiteSpace(campos[13])
                ? campos[13].Trim()
                : default(string);

            /// <summary>
            /// Interest to receive, zero or more.
            /// </summary>
            public string ValorDosJurosAReceber => campos != null && campos.Length > 14 && !string.IsNullOrWhiteSpace(campos[14])
                ? campos[14].Trim()
                : default(string);

            public string ValorDaMultaAReceber => campos != null && campos.Length > 15 && !string.IsNullOrWhiteSpace(campos[15])
                ? campos[15].Trim()
                : default(string);

            public string ValorDeOutrosAcrescimosAReceber => campos != null && campos.Length > 16 && !string.IsNullOrWhiteSpace(campos[16])
                ? campos[16].Trim()
                : default(string);

            /// <summary>
            /// Discounts are subtracted in the per-title check and must be zero or more.
            /// </summary>
            public string ValorDosDescontosAAplicar => campos != null && campos.Length > 17 && !string.IsNullOrWhiteSpace(campos[17])
                ? campos[17].Trim()
                : default(string);

            /// <summary>
            /// Must be above zero and equal to the components combined.
            /// </summary>
            public string ValorTotal => campos != null && campos.Length > 18 && !string.IsNullOrWhiteSpace(campos[18])
                ? campos[18].Trim()
                : default(string);

            public string Observacoes => campos != null && campos.Length > 19 && !string.IsNullOrWhiteSpace(campos[19])
                ? campos[19].Trim()
                : default(string);

            /// <summary>
            /// Id of the client matched by country and tax id, or 0 without a match. adapta copies
            /// it, and it is used on the debit side of the posting.
            /// </summary>
            public int IdCliente { get; set; }

            public bool IsInclusao => !string.IsNullOrEmpty(Operacao) && Operacao == "INCLUSAO";

            public bool IsAlteracao => !string.IsNullOrEmpty(Operacao) && Operacao == "ALTERACAO";

            public bool IsExclusao => !string.IsNullOrEmpty(Operacao) && Operacao == "EXCLUSAO";

            /// <summary>
            /// Holds the stored receivable attached by validation for changes and deletions, or the
            /// new BO from CriaContaAReceber for inclusions.
            /// </summary>
            public ContaAReceberBO ContaAReceberBO { get; set; }

            /// <summary>
            /// Same split as the other views. The three views of one item each hold their own
            /// array.
            /// </summary>
            public ContaAReceber(Item item)
            {
                this.Item = item;
                this.campos = string.IsNullOrEmpty(item.Dados)
                    ? null
                    : item.Dados.Split(new[] { ';' }, StringSplitOptions.None);
            }
        }


        /// <summary>
        /// The item receives the current Id and repository and then subscribes to later changes.
        /// Because of this, adding items before the import is saved still ends with the right
        /// IdImportacao.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            // Id is 0 while the header is unsaved. The subscription below updates it once the
            // header's Id changes.
            item.IdImportacao = this.Id;
            // Sets the item's Repositorio property from the header's field as it stands at this
            // moment.
            item.Repositorio = repositorio;
            // Each added item keeps a handler on the header. Adding the same item twice subscribes
            // it twice and lists it twice.
            this.PropertyChanged += item.ImportacaoChanged;
            this.Itens.Add(item);
        }

        /// <summary>
        /// Errors are linked to the import the same way as items, so they can be recorded before
        /// the import has an Id.
        /// </summary>
        public void AdicionaErro(Erro erro)
        {
            // Same Id rule as for items: 0 now, refreshed later through the handler.
            erro.IdImportacao = this.Id;
            erro.Repositorio = repositorio;
            this.PropertyChanged += erro.ImportacaoChanged;
            this.Erros.Add(erro);
        }

        /// <summary>
        /// Adds the items one at a time, in enumeration order, through AdicionaItem.
        /// </summary>
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
            {
                this.AdicionaItem(item);
            }
        }

        /// <summary>
        /// Adds the errors in order through AdicionaErro. Their numbers are kept as given.
        /// </summary>
        public void AdicionaErros(IEnumerable<Erro> erros)
        {
            foreach (var erro in erros)
            {
                this.AdicionaErro(erro);
            }
        }

        /// <summary>
        /// Header fields are copied first. Items are then appended, not replaced, so calling this
        /// twice duplicates the items.
        /// </summary>
        public void Atualiza(ImportacaoDeDadosDTO importacaoDTO)
        {
            // Each header value goes through its setter, which notifies only when the value
            // differs from the current one.
            this.DataDaTransacao = importacaoDTO.DataDaTransacao;
            this.DataEHora = importacaoDTO.DataEHora;
            this.IdContaContabil = importacaoDTO.IdContaContabil;
            this.IdUnidadeDeNegocio = importacaoDTO.IdUnidadeDeNegocio;
            this.IdUsuario = importacaoDTO.IdUsuario;
            this.Sumario = importacaoDTO.Sumario;
            this.Tipo = importacaoDTO.Tipo;

            // Only Dados and Sequencia of each DTO item are read.
            foreach (var itemDTO in importacaoDTO.Itens)
            {
                // Only the data line and the sequence are taken from each DTO item. Parsing
                // happens lazily when a typed view is first read.
                var item = new Item() { Dados = itemDTO.Dados, Sequencia = itemDTO.Sequencia };
                // AdicionaItem gives the new item the header's current Id and repository.
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// Checks every item as a client/supplier line. Each field rule runs regardless of earlier
        /// failures, so one line may raise many numbered errors. The method also writes IdMunicipio
        /// and, for changes and deletions, Id back onto the cached views that
        /// CriaClientesFornecedores, AlteraClientesFornecedores and
        /// IdsDeClientesFornecedoresAExcluir read.
        /// </summary>
        public void ValidaClientesFornecedores()
        {
            // Error numbers start at 1 for each validation run and increase across all items in
            // their order.
            int numeroDoErro = 0;

            // Flag fields accept exactly "0" or "1" after trimming. Any other text, such as
            // "true", is an error.
            const string falso = "0";
            // verdadeiro is the only value that turns a flag on. The Juridica == "1" test below
            // compares with the same text.
            const string verdadeiro = "1";
            // The array holds just "0" and "1", so Contains is an exact, case-sensitive membership
            // test.
            var booleanos = new[] { falso, verdadeiro };
            // Municipalities without an IBGE code are dropped so that they cannot match an empty
            // code. A lookup tolerates duplicate codes, and First() is taken later.
            var municipios = repositorio
                .Municipios
                .ListaMunicipios()
                .Where(m => !string.IsNullOrWhiteSpace(m.CodigoIBGE))
                .ToLookup(m => m.CodigoIBGE);
            // A lookup rather than a dictionary is used because more than one stored record may
            // share a country and tax id. First() is used on a match.
            var clientesFornecedores = repositorio
                .ClientesFornecedores
                .ListaClientesFornecedores()
                .ToLookup(c => new { Pais = c.CodigoIsoDoPais, c.CnpjCpf })
                ;
            // Used only to render the tax id inside error messages.
            FormatadorDeCnpjCpf formatadorDeCnpjCpf = new FormatadorDeCnpjCpf();
            // Items are visited in list order. Error numbers therefore follow item order and,
            // within an item, the order of the checks below.
            foreach (var item in Itens)
            {
                // The first access parses the line and caches the view on the item.
                var clienteFornecedor = item.ClienteFornecedor;
                // Becomes true only for a known operation. The final existence lookup runs only
                // then.
                bool operacaoPreenchida = false;
                // Operacao is null when the first field is empty or blank.
                if (clienteFornecedor.Operacao == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A operação é obrigatória!"));
                else if (!Constants.Constants.OperacoesInclusaoAlteracaoExclusao.operacoes.Contains(clienteFornecedor.Operacao))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Operação [{clienteFornecedor.Operacao}] desconhecida!"));
                else operacaoPreenchida = true;
                // Required, and at most 60 characters after trimming. A 61-character name fails
                // with the length message only.
                if (clienteFornecedor.Nome == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A razão social é obrigatória."));
                else if (clienteFornecedor.Nome.Length > 60)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A razão social deve conter no máximo 60 caracteres."));
                if (clienteFornecedor.NomeFantasia == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O nome fantasia é obrigatório."));
                else if (clienteFornecedor.NomeFantasia.Length > 60)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O nome fantasia deve conter no máximo 60 caracteres."));
                // Three states: true for "1", false for "0", and null when the field is missing or
                // invalid.
                bool? juridica = null;
                if (clienteFornecedor.Juridica == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O campo [Jurídica] é obrigatório."));
                else if (!booleanos.Contains(clienteFornecedor.Juridica))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O campo [Jurídica] deve conter apenas 0 ou 1."));
                else juridica = clienteFornecedor.Juridica == "1";
                // Set only when every CNPJ check below passes.
                bool cnpjValido = false;
                // An invalid or missing "Jurídica" value leaves juridica null, so neither the CNPJ
                // nor the CPF block runs. Only the "Jurídica" error is reported for that item.
                if (juridica ?? false)
                {
                    // The checks run in order and stop at the first failure: presence, digits
                    // only, length 14, then the check-digit validator. Example: "1234" gets only
                    // the length message.
                    if (clienteFornecedor.Cnpj == null)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ é obrigatório."));
                    else if (!clienteFornecedor.Cnpj.IsNumeric())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ deve conter apenas números."));
                    else if (clienteFornecedor.Cnpj.Length != 14)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ deve conter 14 dígitos."));
                    else if (!ValidadorDeCnpj.Valida(clienteFornecedor.Cnpj))
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "CNPJ inválido."));
                    else cnpjValido = true;
                }
                // Set only when every CPF check below passes.
                bool cpfValido = false;
                // juridica == false holds only for "0". A null value fails this test, just as it
                // fails the one above.
                if (juridica == false)
                {
                    // Same chain as for the CNPJ, with length 11.
                    if (clienteFornecedor.Cpf == null)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CPF é obrigatório."));
                    else if (!clienteFornecedor.Cpf.IsNumeric())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CPF deve conter apenas números."));
                    else if (clienteFornecedor.Cpf.Length != 11)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CPF deve conter 11 dígitos."));
                    else if (!ValidadorDeCpf.Valida(clienteFornecedor.Cpf))
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "CPF inválido."));
                    else cpfValido = true;
                }
                // Only the length is checked here. The country is not looked up in any list.
                if (clienteFornecedor.Pais == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O país é obrigatório."));
                else if (clienteFornecedor.Pais.Length != 3)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O país deve conter 3 caracteres."));
                // Optional state registration. Only its length is limited.
                if (clienteFornecedor.InscricaoEstadual != null && clienteFornecedor.InscricaoEstadual.Length > 20)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A inscrição estadual deve conter no máximo 20 caracteres."));
                if (clienteFornecedor.InscricaoMunicipal != null && clienteFornecedor.InscricaoMunicipal.Length > 20)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A inscrição municipal deve conter no máximo 20 caracteres."));
                // Email is optional, and an empty field skips both checks.
                if (clienteFornecedor.Email != null)
                {
                    // The length check and the per-address checks are independent. An over-long
                    // list can raise one length error plus one error per bad address.
                    if (clienteFornecedor.Email.Length > 255)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O e-mail deve conter no máximo 255 caracteres."));
                    // Several addresses may be given separated by commas. Each piece is validated
                    // as it is, without trimming, so a space after a comma reaches the validator.
                    var emails = clienteFornecedor.Email.Split(',');
                    foreach (var email in emails)
                    {
                        if (!ValidadorDeEmail.Valida(email))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"O e-mail {email} é inválido."));
                    }
                }
                // Address fields are optional and limited only by length: 60 for the street, 10
                // for the number, and 40 for the complement and the district.
                if (clienteFornecedor.Logradouro != null && clienteFornecedor.Logradouro.Length > 60)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O logradouro deve conter no máximo 60 caracteres."));
                if (clienteFornecedor.Numero != null && clienteFornecedor.Numero.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O número deve conter no máximo 10 caracteres."));
                if (clienteFornecedor.Complemento != null && clienteFornecedor.Complemento.Length > 40)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O complemento deve conter no máximo 40 caracteres."));
                if (clienteFornecedor.Bairro != null && clienteFornecedor.Bairro.Length > 40)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O bairro deve conter no máximo 40 caracteres."));
                // Optional. When present it must be numeric and exactly 8 characters, as in
                // "12345678".
                if (clienteFornecedor.Cep != null)
                {
                    if (!clienteFornecedor.Cep.IsNumeric())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CEP deve conter apenas números."));
                    else if (clienteFornecedor.Cep.Length != 8)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CEP deve conter 8 dígitos."));
                }
                // Phones and fax are optional and capped at 14 characters each, with no check on
                // their content.
                if (clienteFornecedor.Telefone != null && clienteFornecedor.Telefone.Length > 14)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O telefone deve conter no máximo 14 caracteres."));
                if (clienteFornecedor.Telefone1 != null && clienteFornecedor.Telefone1.Length > 14)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O telefone1 deve conter no máximo 14 caracteres."));
                if (clienteFornecedor.Telefone2 != null && clienteFornecedor.Telefone2.Length > 14)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O telefone2 deve conter no máximo 14 caracteres."));
                if (clienteFornecedor.Fax != null && clienteFornecedor.Fax.Length > 14)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O fax deve conter no máximo 14 caracteres."));
                // RG is forbidden for legal entities and limited to 20 characters for natural
                // persons. It is not checked when the person type is unknown.
                if ((juridica ?? false) && clienteFornecedor.Rg != null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O RG só deve ser informado em caso de pessoa física."));
                else if (juridica == false && clienteFornecedor.Rg != null && clienteFornecedor.Rg.Length > 20)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O RG deve conter no máximo 20 caracteres."));
                // Role flags must be "0" or "1". A line with both set to "0" passes.
                if (clienteFornecedor.IsCliente == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O campo [Cliente] é obrigatório."));
                else if (!booleanos.Contains(clienteFornecedor.IsCliente))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O campo [Cliente] deve conter apenas 0 ou 1."));
                if (clienteFornecedor.IsFornecedor == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O campo [Fornecedor] é obrigatório."));
                else if (!booleanos.Contains(clienteFornecedor.IsFornecedor))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O campo [Fornecedor] deve conter apenas 0 ou 1."));
                // Follows the same flag rule. adapta stores it as true only for "1".
                if (clienteFornecedor.Ativo == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O campo [Ativo] é obrigatório."));
                else if (!booleanos.Contains(clienteFornecedor.Ativo))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O campo [Ativo] deve conter apenas 0 ou 1."));
                // The municipality code must be 7 numeric digits and must exist in the registry.
                // Only then is IdMunicipio set. Otherwise it stays 0.
                if (clienteFornecedor.CodigoMunicipio == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O código do município é obrigatório."));
                else if (!clienteFornecedor.CodigoMunicipio.IsNumeric())
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O código do município deve conter apenas números."));
                else if (clienteFornecedor.CodigoMunicipio.Length != 7)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O código do município deve conter 7 dígitos."));
                else if (!municipios.Contains(clienteFornecedor.CodigoMunicipio))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Município {clienteFornecedor.CodigoMunicipio} não cadastrado."));
                else clienteFornecedor.IdMunicipio = municipios[clienteFornecedor.CodigoMunicipio].First().Id;
                // Payment method is required here and must be one of the configured options.
                // Payables treat it as optional.
                if (clienteFornecedor.FormaDeCobranca == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A forma de cobrança é obrigatória!"));
                else if (!Constants.Constants.FormasDeCobranca.Opcoes.Contains(clienteFornecedor.FormaDeCobranca))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Forma de cobrança [{clienteFornecedor.FormaDeCobranca}] desconhecida!"));
                // Same comma-separated handling as Email, with its own messages.
                if (clienteFornecedor.EmailNotificacaoPagamentos != null)
                {
                    if (clienteFornecedor.EmailNotificacaoPagamentos.Length > 255)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O e-mail de notiicação de pgto deve conter no máximo 255 caracteres."));
                    var emails = clienteFornecedor.EmailNotificacaoPagamentos.Split(',');
                    foreach (var email in emails)
                    {
                        if (!ValidadorDeEmail.Valida(email))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"O e-mail de notiicação de pgto {email} é inválido."));
                    }
                }
                if (clienteFornecedor.EmailNFe != null)
                {
                    if (clienteFornecedor.EmailNFe.Length > 255)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O e-mail para envio de NF-e deve conter no máximo 255 caracteres."));
                    var emails = clienteFornecedor.EmailNFe.Split(',');
                    foreach (var email in emails)
                    {
                        if (!ValidadorDeEmail.Valida(email))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"O e-mail para envio de NF-e {email} é inválido."));
                    }
                }
                // The duplicate/existence lookup needs a known person type and a tax id that
                // passed full validation for that type. Without one, the lookup would use a
                // malformed key.
                bool cnpjCpfValido = juridica.HasValue && ((juridica.GetValueOrDefault() && cnpjValido) || ((juridica.GetValueOrDefault() == false) && cpfValido));
                // The lookup runs only with a known operation and a fully valid tax id. Otherwise
                // the errors above are all the line gets.
                if (operacaoPreenchida && cnpjCpfValido)
                {
                    // The key uses the CNPJ for legal entities and the CPF otherwise, matching the
                    // stored CnpjCpf field, and pairs it with the country code.
                    string cnpjCpf = juridica.GetValueOrDefault() ? clienteFornecedor.Cnpj : clienteFornecedor.Cpf;
                    // The country is compared as given after trimming, so its case must match the
                    // stored CodigoIsoDoPais exactly.
                    string pais = clienteFornecedor.Pais;
                    // An anonymous type with the same property names, types and order as the
                    // lookup key. Key equality therefore compares Pais and CnpjCpf value by value,
                    // using ordinal string comparison.
                    var paisCnpjCpf = new { Pais = pais, CnpjCpf = cnpjCpf };
                    // An operation accepted by the configured list but not named in these cases
                    // gets no lookup and no error here.
                    switch (clienteFornecedor.Operacao)
                    {
                        case "INCLUSAO":
                            // Inclusion fails when the same country plus tax id is already
                            // registered.
                            if (clientesFornecedores.Contains(paisCnpjCpf))
                                AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Cnpj/Cpf {pais} - {formatadorDeCnpjCpf.Formata(cnpjCpf)} já cadastrado."));
                            break;
                        case "ALTERACAO":
                        case "EXCLUSAO":
                            // Changes and deletions must find the existing record. The first match
                            // provides the Id that AlteraClientesFornecedores and
                            // IdsDeClientesFornecedoresAExcluir use later.
                            if (!clientesFornecedores.Contains(paisCnpjCpf))
                                AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Cnpj/Cpf {pais} - {formatadorDeCnpjCpf.Formata(cnpjCpf)} não cadastrado."));
                            else clienteFornecedor.Id = clientesFornecedores[paisCnpjCpf].First().Id;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks every item as a payable line against companies, currencies, clients/suppliers,
        /// agricultural years and the stored titles of this business unit, then compares the batch
        /// with the declared summary. Besides appending errors, it writes IdFornecedor,
        /// IdAnoAgricola and, for accepted changes and deletions, ContaAPagarBO onto the cached
        /// payable views.
        /// </summary>
        public void ValidaContasAPagar()
        {
            // Error numbers restart at 1 for this run and continue into the summary errors.
            int numeroDoErro = 0;

            // Emission window: a date is accepted when it is later than today minus ten years and
            // not later than today. A date equal to today minus ten years fails, because the lower
            // test uses <=.
            var inicioDoPeriodo = DateTime.Today.AddYears(-10);
            var fimDoPeriodo = DateTime.Today;

            // Due-date window: later than today minus ten years and at most twenty years ahead.
            // Due dates may lie in the future, but emission dates may not.
            var inicioDoPeriodoVencimento = DateTime.Today.AddYears(-10);
            var fimDoPeriodoVencimento = DateTime.Today.AddYears(20);

            // Keyed by Id for the membership test below. ToDictionary throws if two listed
            // companies share an Id.
            var empresas = repositorio.Empresas.ListaEmpresasPermitidas().ToDictionary(e => e.Id);
            // Keyed by currency Id. Only id 1 ever reaches this lookup.
            var moedas = repositorio.Moedas.ListaMoedas().ToDictionary(m => m.Id);
            // Same (country, tax id) key as in the client validation, used here to resolve the
            // supplier.
            var clientesFornecedores = repositorio
                .ClientesFornecedores
                .ListaClientesFornecedores()
                .ToLookup(c => new { Pais = c.CodigoIsoDoPais, c.CnpjCpf });
            FormatadorDeCnpjCpf formatadorDeCnpjCpf = new FormatadorDeCnpjCpf();
            
            // Batch sums for the summary check. Each grows only by values that passed their own
            // checks.
            decimal valorPrincipalCalculado = 0;
            decimal valorTotalCalculado = 0;
            decimal valorDosJurosProvisionadosCalculado = 0;

            // Ids that are not positive (missing or non-numeric) are excluded here. They are
            // reported per item inside the loop instead.
            var idsDoTitulo = Itens
                .Where(i => i.ContaAPagar.IdOrigem.IsInt() && i.ContaAPagar.IdOrigem.ToInt() > 0)
                .Select(i => i.ContaAPagar.IdOrigem.ToInt())
                .Distinct()
                .ToList();

            // DefaultIfEmpty keeps Min and Max from throwing on an empty list. Example: origin ids
            // 12, 7 and 30 give a minimum of 7 and a maximum of 30, and these bound the stored
            // titles fetched next.
            var idDoTituloMínimo = idsDoTitulo.DefaultIfEmpty(0).Min();
            var idDoTituloMáximo = idsDoTitulo.DefaultIfEmpty(0).Max();
            // Stored titles are fetched once, by origin-id range, for this business unit.
            // IdUnidadeDeNegocio must have a value here. When no item carries a positive origin
            // id, the range falls back to 0. The dictionary requires unique
            // IdOrigin values among the stored titles.
            var contasAPagarAtuais = repositorio.ContasAPagar
                .ListaContasAPagarPorOrigem(IdUnidadeDeNegocio.Value, "Integracao",  idDoTituloMínimo,  idDoTituloMáximo)
                .ToDictionary(c => c.IdOrigem.Value);
            // Associates the fetched titles with the repository before the loop, because later
            // steps may change them through the same repository.
            repositorio.Associa(contasAPagarAtuais.Values);
            // Each line is checked field by field and every failure is recorded. Only the final
            // stored-title lookup can be skipped.
            foreach (var item in Itens)
            {
                var contaAPagar = item.ContaAPagar;

                // True only for a known operation. Together with idOrigemValido it gates the
                // stored-title lookup at the end of the loop.
                bool operacaoPreenchida = false;

                if (contaAPagar.Operacao == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A operação é obrigatória!"));
                else if (!Constants.Constants.OperacoesInclusaoAlteracaoExclusao.operacoes.Contains(contaAPagar.Operacao))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Operação [{contaAPagar.Operacao}] desconhecida!"));
                else operacaoPreenchida = true;

                // Length is tested before content. A 12-digit id reports only the length message,
                // and a non-numeric id of up to 10 characters reports only the digits message.
                bool idOrigemValido = false;

                if (contaAPagar.IdOrigem == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) do título é obrigatório."));
                else if (contaAPagar.IdOrigem.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) do título deve conter no máximo 10 dígitos."));
                else if (!contaAPagar.IdOrigem.IsNumeric())
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) do título deve conter apenas números."));
                else idOrigemValido = true;

                // The company must be among those the repository lists as permitted for the
                // current user.
                if (contaAPagar.IdEmpresa == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da empresa é obrigatório."));
                else if (contaAPagar.IdEmpresa.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da empresa deve conter no máximo 10 dígitos."));
                else if (!contaAPagar.IdEmpresa.IsNumeric())
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da empresa deve conter apenas números."));
                else if (!empresas.ContainsKey(contaAPagar.IdEmpresa.ToInt()))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Empresa {contaAPagar.IdEmpresa} não cadastrada ou não autorizada ao usuário."));

                // Presence alone decides the branch. A CNPJ that is present but invalid still
                // blocks the CPF checks below, and no supplier lookup follows.
                bool cnpjPreenchido = contaAPagar.Cnpj != null;
                bool cnpjValido = false;
                if (cnpjPreenchido)
                {
                    if (!contaAPagar.Cnpj.IsNumeric())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ deve conter apenas números."));
                    else if (contaAPagar.Cnpj.Length != 14)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ deve conter 14 dígitos."));
                    else if (!ValidadorDeCnpj.Valida(contaAPagar.Cnpj))
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "CNPJ inválido."));
                    else cnpjValido = true;
                }

                bool cpfPreenchido = contaAPagar.Cpf != null;
                bool cpfValido = false;
                // A CPF is validated only when no CNPJ was given. When both are present, the CNPJ
                // wins and the CPF is ignored.
                if (cnpjPreenchido == false && cpfPreenchido)
                {
                    if (!contaAPagar.Cpf.IsNumeric())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CPF deve conter apenas números."));
                    else if (contaAPagar.Cpf.Length != 11)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CPF deve conter 11 dígitos."));
                    else if (!ValidadorDeCpf.Valida(contaAPagar.Cpf))
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "CPF inválido."));
                    else cpfValido = true;
                }

                // Raised only when both positions are empty. The checks above already cover a
                // value that is present but invalid.
                if (cnpjPreenchido == false && cpfPreenchido == false)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ ou CPF é obrigatório."));

                // Tracks whether the country may be used as half of the supplier key.
                bool paisValido = false;
                if (contaAPagar.Pais == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O país é obrigatório."));
                else if (contaAPagar.Pais.Length != 3)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O país deve conter 3 caracteres."));
                else paisValido = true;

                // The supplier is resolved by the pair (country, tax id), which mirrors the lookup
                // key built from the stored records. A country code that fails validation prevents
                // the lookup altogether.
                if (paisValido)
                {
                    // The error text says "Cnpj" even for the CPF branch below. The key works the
                    // same way for both.
                    if (cnpjPreenchido && cnpjValido)
                    {
                        var chaveCnpj = new { Pais = contaAPagar.Pais, CnpjCpf = contaAPagar.Cnpj };
                        if (!clientesFornecedores.Contains(chaveCnpj))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Cnpj {contaAPagar.Pais} - {formatadorDeCnpjCpf.Formata(contaAPagar.Cnpj)} não cadastrado."));
                        else contaAPagar.IdFornecedor = clientesFornecedores[chaveCnpj].First().Id;
                    }
                    else if (cpfPreenchido && cpfValido)
                    {
                        var chaveCpf = new { Pais = contaAPagar.Pais, CnpjCpf = contaAPagar.Cpf };
                        if (!clientesFornecedores.Contains(chaveCpf))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Cnpj {contaAPagar.Pais} - {formatadorDeCnpjCpf.Formata(contaAPagar.Cpf)} não cadastrado."));
                        else contaAPagar.IdFornecedor = clientesFornecedores[chaveCpf].First().Id;
                    }
                }

                // Required. Only a date inside the window leads to the agricultural-year lookup.
                if (contaAPagar.DataEmissao == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A data de emissão é obrigatória."));
                else
                {
                    // FormatAndParse is expected to return DateTime.MinValue on unparseable text,
                    // so the test uses <= MinValue as the invalid marker.
                    var dataEmissao = contaAPagar.DataEmissao.FormatAndParse();
                    if (dataEmissao <= DateTime.MinValue)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Data de emissão inválida."));
                    else if (dataEmissao <= inicioDoPeriodo)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, string.Format("A data de emissão não deve ser inferior a {0:dd/MM/yyyy}.", inicioDoPeriodo)));
                    else if (dataEmissao > fimDoPeriodo)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, string.Format("A data de emissão não deve ser superior a {0:dd/MM/yyyy}.", fimDoPeriodo)));
                    else
                    {
                        // The agricultural year is looked up only for a date inside the window.
                        // IdAnoAgricola stays 0 when the lookup fails or is never reached.
                        var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(dataEmissao);
                        if (anoAgricola == null)
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Ano não cadastrado."));
                        else
                            contaAPagar.IdAnoAgricola = anoAgricola.Id;
                    }
                }
                
                // Required and range-checked, but it leads to no lookup.
                if (contaAPagar.DataVencimento == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A data de vencimento é obrigatória."));
                else
                {
                    var dataVencimento = contaAPagar.DataVencimento.FormatAndParse();
                    if (dataVencimento <= DateTime.MinValue)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Data de vencimento inválida."));
                    else if (dataVencimento <= inicioDoPeriodoVencimento)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, string.Format("A data de vencimento não deve ser inferior a {0:dd/MM/yyyy}.", inicioDoPeriodoVencimento)));
                    else if (dataVencimento > fimDoPeriodoVencimento)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, string.Format("A data de vencimento não deve ser superior a {0:dd/MM/yyyy}.", fimDoPeriodoVencimento)));
                }
                
                // Document and installment numbers are optional and limited only by length.
                if (contaAPagar.NumeroDocumento != null && contaAPagar.NumeroDocumento.Length > 50)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O número do documento deve conter no máximo 50 caracteres."));

                if (contaAPagar.NumeroParcela != null && contaAPagar.NumeroParcela.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O número da parcela deve conter no máximo 10 caracteres."));

                // The checks stop at the first failure. Example: "0" gets the zero message, "2"
                // gets the unsupported-currency message, and "1" passes only if currency 1 is
                // listed.
                if (contaAPagar.IdMoeda == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da moeda é obrigatório."));
                else if (contaAPagar.IdMoeda.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da moeda deve conter no máximo 10 dígitos."));
                else if (!contaAPagar.IdMoeda.IsNumeric())
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da moeda deve conter apenas números."));
                else if (contaAPagar.IdMoeda.ToInt() == 0)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da moeda deve ser maior que zero."));
                else if (contaAPagar.IdMoeda.ToInt() > 1)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Sem suporte a outras moedas."));
                else if (!moedas.ContainsKey(contaAPagar.IdMoeda.ToInt()))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Moeda {contaAPagar.IdMoeda} não cadastrada."));

                // Optional. Zero passes, negatives do not.
                if (contaAPagar.TaxaDeCambioInicial != null)
                {
                    // Length is measured on the raw text, separators included, and capped at 17
                    // characters.
                    if (contaAPagar.TaxaDeCambioInicial.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A taxa de câmbio inicial deve conter no máximo 17 dígitos."));
                    else if (!contaAPagar.TaxaDeCambioInicial.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Taxa de câmbio inicial não numérica."));
                    else if (contaAPagar.TaxaDeCambioInicial.ToDecimal() < 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A taxa de câmbio inicial não deve ser negativa."));
                }

                // A missing principal raises no error of its own here. It adds nothing to the sum
                // and causes the per-title check to be skipped.
                bool valorPrincipalValido = false;
                if (contaAPagar.ValorPrincipal != null)
                {
                    if (contaAPagar.ValorPrincipal.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor principal deve conter no máximo 17 dígitos."));
                    else if (!contaAPagar.ValorPrincipal.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor principal não numérico."));
                    else if (contaAPagar.ValorPrincipal.ToDecimal() <= 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor principal deve ser maior que zero."));
                    else
                    {
                        valorPrincipalValido = true;
                        // Only accepted values reach the batch sum that is compared with the
                        // declared principal.
                        valorPrincipalCalculado += contaAPagar.ValorPrincipal.ToDecimal();
                    }
                }

                // Follows the principal's rules: no error when absent, and above zero when
                // present.
                bool valorTotalValido = false;
                if (contaAPagar.ValorTotal != null)
                {
                    if (contaAPagar.ValorTotal.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor total deve conter no máximo 17 dígitos."));
                    else if (!contaAPagar.ValorTotal.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor total não numérico."));
                    else if (contaAPagar.ValorTotal.ToDecimal() <= 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor total deve ser maior que zero."));
                    else
                    {
                        valorTotalValido = true;
                        valorTotalCalculado += contaAPagar.ValorTotal.ToDecimal();
                    }
                }

                // Interest may be zero, unlike principal and total.
                bool valorDosJurosProvisionadosValido = false;
                if (contaAPagar.ValorDosJurosProvisionados != null)
                {
                    if (contaAPagar.ValorDosJurosProvisionados.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor dos juros provisionados deve conter no máximo 17 dígitos."));
                    else if (!contaAPagar.ValorDosJurosProvisionados.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor dos juros provisionados não numérico."));
                    else if (contaAPagar.ValorDosJurosProvisionados.ToDecimal() < 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor dos juros provisionados não deve ser negativo."));
                    else
                    {
                        valorDosJurosProvisionadosValido = true;
                        valorDosJurosProvisionadosCalculado += contaAPagar.ValorDosJurosProvisionados.ToDecimal();
                    }
                }

                if (valorPrincipalValido && valorDosJurosProvisionadosValido && valorTotalValido)
                {
                    decimal valorPrincipal = contaAPagar.ValorPrincipal.ToDecimal();
                    decimal valorDosJurosProvisionados = contaAPagar.ValorDosJurosProvisionados.ToDecimal();
                    decimal valorTotal = contaAPagar.ValorTotal.ToDecimal();
                    // Per-title rule: principal plus provisioned interest must equal the total
                    // exactly, using decimal arithmetic with no rounding tolerance. Example:
                    // 1000.00 + 25.50 must be 1025.50. The check runs only when all three values
                    // parsed. A missing interest field therefore skips it entirely.
                    if (valorPrincipal + valorDosJurosProvisionados != valorTotal)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor total informado não confere com o calculado."));
                }

                // Payment method is optional for payables, but when it is present it must be one
                // of the configured options.
                if (contaAPagar.FormaDeCobranca != null && !Constants.Constants.FormasDeCobranca.Opcoes.Contains(contaAPagar.FormaDeCobranca))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Forma de cobrança [{contaAPagar.FormaDeCobranca}] desconhecida!"));
                
                // Optional. When present it must be numeric and exactly 44 characters long.
                if (contaAPagar.CodigoDeBarras != null)
                {
                    if (!contaAPagar.CodigoDeBarras.IsNumeric())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O código de barras deve conter apenas números."));
                    else if (contaAPagar.CodigoDeBarras.Length != 44)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O código de barras deve conter 44 dígitos."));
                }

                // Optional, up to 150 characters.
                if (contaAPagar.Observacoes != null && contaAPagar.Observacoes.Length > 150)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "As observações devem conter no máximo 150 caractes."));
                
                // Lookups against stored titles need a usable operation and a numeric origin id.
                // Otherwise they are skipped, since ToInt on a bad id would match the wrong key.
                // All field errors for this item have already been recorded at this point.
                if (operacaoPreenchida is false || idOrigemValido is false) continue;

                // The operation is one of the configured ones at this point. One not named in
                // these cases passes with no check against stored titles.
                switch (contaAPagar.Operacao)
                {
                    case "INCLUSAO":
                        // Inclusion is refused when the origin id already exists among the stored
                        // titles of this business unit with origin "Integracao".
                        if (contasAPagarAtuais.ContainsKey(contaAPagar.IdOrigem.ToInt()))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"A conta a pagar com id {contaAPagar.IdOrigem.ToInt()} JÁ consta no sistema."));
                        break;
                    case "ALTERACAO":
                    case "EXCLUSAO":
                        // Changing or deleting is allowed only for a stored title that has no
                        // payments. Only then is the stored BO attached. Later steps
                        // (AlteraContasAPagar, IdsDeContasAPagarAExcluir) depend on ContaAPagarBO
                        // being set here.
                        if (!contasAPagarAtuais.ContainsKey(contaAPagar.IdOrigem.ToInt()))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"A conta a pagar com id {contaAPagar.IdOrigem.ToInt()} NÃO consta no sistema."));
                        else if (contasAPagarAtuais[contaAPagar.IdOrigem.ToInt()].Pagamentos.Any())
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Operação não permitida para títulos já pagos."));
                        else contaAPagar.ContaAPagarBO = contasAPagarAtuais[contaAPagar.IdOrigem.ToInt()];
                        break;
                }
            }
            // The declared summary is checked only after every item has been visited, because the
            // sums it is compared against accumulate inside the loop. These errors carry no item
            // sequence (null) and continue the same error numbering as the item errors.
            var sumarioDeContasAPagar = new SumarioDeContasAPagar(this.Sumario);
            // The declared record count is compared with every item, including items whose own
            // fields failed validation.
            if (this.Itens.Count != sumarioDeContasAPagar.NumeroDeRegistros)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Número de registros diferente do declarado."));
            // The sums hold only values that passed their own checks. A rejected value is left out
            // of the sum, so one bad line also produces a summary mismatch here. Example: lines of
            // 100.00 and "abc" give 100.00, while a declared 200.00 fails.
            if (valorPrincipalCalculado != sumarioDeContasAPagar.ValorPrincipal)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor principal diferente do declarado."));
            // Decimal comparison ignores trailing zeros, so 1025.50 and 1025.5 count as equal. Any
            // other difference, however small, is an error.
            if (valorTotalCalculado != sumarioDeContasAPagar.ValorTotal)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor total diferente do declarado."));
            if (valorDosJurosProvisionadosCalculado != sumarioDeContasAPagar.ValorDosJurosProvisionados)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor dos juros provionados diferente do declarado."));
        }

        /// <summary>
        /// Receivable counterpart of ValidaContasAPagar, with the same company, currency, tax-id,
        /// date and stored-title rules. It checks six amounts instead of three and has no
        /// payment-method or barcode fields. It writes IdCliente, IdAnoAgricola and ContaAReceberBO
        /// onto the cached receivable views.
        /// </summary>
        public void ValidaContasAReceber()
        {
            int numeroDoErro = 0;

            // Same windows as for payables: emission later than today minus ten years and not
            // after today, and due dates up to twenty years ahead.
            var inicioDoPeriodo = DateTime.Today.AddYears(-10);
            var fimDoPeriodo = DateTime.Today;

            var inicioDoPeriodoVencimento = DateTime.Today.AddYears(-10);
            var fimDoPeriodoVencimento = DateTime.Today.AddYears(20);

            var empresas = repositorio.Empresas.ListaEmpresasPermitidas().ToDictionary(e => e.Id);
            var moedas = repositorio.Moedas.ListaMoedas().ToDictionary(m => m.Id);
            var clientesFornecedores = repositorio
                .ClientesFornecedores
                .ListaClientesFornecedores()
                .ToLookup(c => new { Pais = c.CodigoIsoDoPais, c.CnpjCpf });
            FormatadorDeCnpjCpf formatadorDeCnpjCpf = new FormatadorDeCnpjCpf();
            
            // Six batch sums, one for each declared summary field after the count.
            decimal valorPrincipalCalculado = 0;
            decimal valorDosJurosAReceverCalculado = 0;
            decimal valorDaMultaAReceberCalculado = 0;
            decimal valorDeOutrosAcrescimosAReceberCalculado = 0;
            decimal valorDosDescontosAAplicarCalculado = 0;
            decimal valorTotalCalculado = 0;

            // The origin ids collected here determine the range of stored receivables fetched
            // below. With no positive id, the range falls back to 0.
            var idsDoTitulo = Itens
                .Where(i => i.ContaAPagar.IdOrigem.IsInt() && i.ContaAPagar.IdOrigem.ToInt() > 0)
                .Select(i => i.ContaAPagar.IdOrigem.ToInt())
                .Distinct()
                .ToList();

            // The ids above are read through the payable view, whose IdOrigem is also position 2
            // of the line, so they equal the receivable origin ids. Reading them also builds and
            // caches each item's payable view.
            var idDoTituloMínimo = idsDoTitulo.DefaultIfEmpty(0).Min();
            var idDoTituloMáximo = idsDoTitulo.DefaultIfEmpty(0).Max();
            // Stored receivables are fetched by origin-id range for this business unit. The
            // dictionary needs unique origin ids.
            var contasAReceberAtuais = repositorio.ContasAReceber
                .ListaContasAReceberPorOrigem(IdUnidadeDeNegocio.Value, "Integracao", idDoTituloMínimo, idDoTituloMáximo)
                .ToDictionary(c => c.IdOrigem.Value);
            // The ContaAReceberBO instances attached in the loop are these same associated
            // dictionary values.
            repositorio.Associa(contasAReceberAtuais.Values);
            // The checks run in the same order as for payables, so the shared fields produce error
            // numbers in the same pattern.
            foreach (var item in Itens)
            {
                var contaAReceber = item.ContaAReceber;

                bool operacaoPreenchida = false;

                if (contaAReceber.Operacao == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A operação é obrigatória!"));
                else if (!Constants.Constants.OperacoesInclusaoAlteracaoExclusao.operacoes.Contains(contaAReceber.Operacao))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Operação [{contaAReceber.Operacao}] desconhecida!"));
                else operacaoPreenchida = true;

                // Same length-then-digits order as for payables.
                bool idOrigemValido = false;

                if (contaAReceber.IdOrigem == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) do título é obrigatório."));
                else if (contaAReceber.IdOrigem.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) do título deve conter no máximo 10 dígitos."));
                else if (!contaAReceber.IdOrigem.IsNumeric())
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) do título deve conter apenas números."));
                else idOrigemValido = true;

                if (contaAReceber.IdEmpresa == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da empresa é obrigatório."));
                else if (contaAReceber.IdEmpresa.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da empresa deve conter no máximo 10 dígitos."));
                else if (!contaAReceber.IdEmpresa.IsNumeric())
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da empresa deve conter apenas números."));
                else if (!empresas.ContainsKey(contaAReceber.IdEmpresa.ToInt()))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Empresa {contaAReceber.IdEmpresa} não cadastrada ou não autorizada ao usuário."));

                // As for payables, a CNPJ that is present takes priority over the CPF.
                bool cnpjPreenchido = contaAReceber.Cnpj != null;
                bool cnpjValido = false;
                if (cnpjPreenchido)
                {
                    if (!contaAReceber.Cnpj.IsNumeric())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ deve conter apenas números."));
                    else if (contaAReceber.Cnpj.Length != 14)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ deve conter 14 dígitos."));
                    else if (!ValidadorDeCnpj.Valida(contaAReceber.Cnpj))
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "CNPJ inválido."));
                    else cnpjValido = true;
                }

                bool cpfPreenchido = contaAReceber.Cpf != null;
                bool cpfValido = false;
                if (cnpjPreenchido == false && cpfPreenchido)
                {
                    if (!contaAReceber.Cpf.IsNumeric())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CPF deve conter apenas números."));
                    else if (contaAReceber.Cpf.Length != 11)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CPF deve conter 11 dígitos."));
                    else if (!ValidadorDeCpf.Valida(contaAReceber.Cpf))
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "CPF inválido."));
                    else cpfValido = true;
                }

                if (cnpjPreenchido == false && cpfPreenchido == false)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O CNPJ ou CPF é obrigatório."));

                bool paisValido = false;
                if (contaAReceber.Pais == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O país é obrigatório."));
                else if (contaAReceber.Pais.Length != 3)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O país deve conter 3 caracteres."));
                else paisValido = true;

                // The matched record becomes the receivable's client. The message text is shared
                // with payables.
                if (paisValido)
                {
                    if (cnpjPreenchido && cnpjValido)
                    {
                        var chaveCnpj = new { Pais = contaAReceber.Pais, CnpjCpf = contaAReceber.Cnpj };
                        if (!clientesFornecedores.Contains(chaveCnpj))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Cnpj {contaAReceber.Pais} - {formatadorDeCnpjCpf.Formata(contaAReceber.Cnpj)} não cadastrado."));
                        else contaAReceber.IdCliente = clientesFornecedores[chaveCnpj].First().Id;
                    }
                    else if (cpfPreenchido && cpfValido)
                    {
                        var chaveCpf = new { Pais = contaAReceber.Pais, CnpjCpf = contaAReceber.Cpf };
                        if (!clientesFornecedores.Contains(chaveCpf))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Cnpj {contaAReceber.Pais} - {formatadorDeCnpjCpf.Formata(contaAReceber.Cpf)} não cadastrado."));
                        else contaAReceber.IdCliente = clientesFornecedores[chaveCpf].First().Id;
                    }
                }

                if (contaAReceber.DataEmissao == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A data de emissão é obrigatória."));
                else
                {
                    var dataEmissao = contaAReceber.DataEmissao.FormatAndParse();
                    if (dataEmissao <= DateTime.MinValue)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Data de emissão inválida."));
                    else if (dataEmissao <= inicioDoPeriodo)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, string.Format("A data de emissão não deve ser inferior a {0:dd/MM/yyyy}.", inicioDoPeriodo)));
                    else if (dataEmissao > fimDoPeriodo)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, string.Format("A data de emissão não deve ser superior a {0:dd/MM/yyyy}.", fimDoPeriodo)));
                    else
                    {
                        var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(dataEmissao);
                        if (anoAgricola == null)
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Ano não cadastrado."));
                        else
                            contaAReceber.IdAnoAgricola = anoAgricola.Id;
                    }
                }
                
                if (contaAReceber.DataVencimento == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A data de vencimento é obrigatória."));
                else
                {
                    var dataVencimento = contaAReceber.DataVencimento.FormatAndParse();
                    if (dataVencimento <= DateTime.MinValue)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Data de vencimento inválida."));
                    else if (dataVencimento <= inicioDoPeriodoVencimento)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, string.Format("A data de vencimento não deve ser inferior a {0:dd/MM/yyyy}.", inicioDoPeriodoVencimento)));
                    else if (dataVencimento > fimDoPeriodoVencimento)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, string.Format("A data de vencimento não deve ser superior a {0:dd/MM/yyyy}.", fimDoPeriodoVencimento)));
                }
                
                if (contaAReceber.NumeroDocumento != null && contaAReceber.NumeroDocumento.Length > 50)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O número do documento deve conter no máximo 50 caracteres."));

                if (contaAReceber.NumeroParcela != null && contaAReceber.NumeroParcela.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O número da parcela deve conter no máximo 10 caracteres."));

                // Only currency id 1 is accepted, as for payables.
                if (contaAReceber.IdMoeda == null)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da moeda é obrigatório."));
                else if (contaAReceber.IdMoeda.Length > 10)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da moeda deve conter no máximo 10 dígitos."));
                else if (!contaAReceber.IdMoeda.IsNumeric())
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da moeda deve conter apenas números."));
                else if (contaAReceber.IdMoeda.ToInt() == 0)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O identificador (id) da moeda deve ser maior que zero."));
                else if (contaAReceber.IdMoeda.ToInt() > 1)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Sem suporte a outras moedas."));
                else if (!moedas.ContainsKey(contaAReceber.IdMoeda.ToInt()))
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"Moeda {contaAReceber.IdMoeda} não cadastrada."));

                if (contaAReceber.TaxaDeCambioInicial != null)
                {
                    if (contaAReceber.TaxaDeCambioInicial.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A taxa de câmbio inicial deve conter no máximo 17 dígitos."));
                    else if (!contaAReceber.TaxaDeCambioInicial.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Taxa de câmbio inicial não numérica."));
                    else if (contaAReceber.TaxaDeCambioInicial.ToDecimal() < 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "A taxa de câmbio inicial não deve ser negativa."));
                }

                // Principal must be above zero. The four adjustment amounts below may be zero.
                bool valorPrincipalValido = false;
                if (contaAReceber.ValorPrincipal != null)
                {
                    if (contaAReceber.ValorPrincipal.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor principal deve conter no máximo 17 dígitos."));
                    else if (!contaAReceber.ValorPrincipal.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor principal não numérico."));
                    else if (contaAReceber.ValorPrincipal.ToDecimal() <= 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor principal deve ser maior que zero."));
                    else
                    {
                        valorPrincipalCalculado += contaAReceber.ValorPrincipal.ToDecimal();
                        valorPrincipalValido = true;
                    }
                }

                bool valorDosJurosAReceberValido = false;
                if (contaAReceber.ValorDosJurosAReceber != null)
                {
                    if (contaAReceber.ValorDosJurosAReceber.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor dos juros a receber deve conter no máximo 17 dígitos."));
                    else if (!contaAReceber.ValorDosJurosAReceber.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor dos juros a receber não numérico."));
                    else if (contaAReceber.ValorDosJurosAReceber.ToDecimal() < 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor dos juros a receber deve ser maior ou igual a zero."));
                    else
                    {
                        valorDosJurosAReceverCalculado += contaAReceber.ValorDosJurosAReceber.ToDecimal();
                        valorDosJurosAReceberValido = true;
                    }
                }

                bool valorDaMultaAReceberValido = false;
                if (contaAReceber.ValorDaMultaAReceber != null)
                {
                    if (contaAReceber.ValorDaMultaAReceber.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor da multa a receber deve conter no máximo 17 dígitos."));
                    else if (!contaAReceber.ValorDaMultaAReceber.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor da multa a receber não numérico."));
                    else if (contaAReceber.ValorDaMultaAReceber.ToDecimal() < 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor da multa a receber deve ser maior ou igual a zero."));
                    else
                    {
                        valorDaMultaAReceberCalculado += contaAReceber.ValorDaMultaAReceber.ToDecimal();
                        valorDaMultaAReceberValido = true;
                    }
                }

                bool valorDeOutrosAcrescimosAReceberValido = false;
                if (contaAReceber.ValorDeOutrosAcrescimosAReceber != null)
                {
                    if (contaAReceber.ValorDeOutrosAcrescimosAReceber.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor de outros acréscimos a receber deve conter no máximo 17 dígitos."));
                    else if (!contaAReceber.ValorDeOutrosAcrescimosAReceber.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor de outros acréscimos a receber não numérico."));
                    else if (contaAReceber.ValorDeOutrosAcrescimosAReceber.ToDecimal() < 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor de outros acréscimos a receber deve ser maior ou igual a zero."));
                    else
                    {
                        valorDeOutrosAcrescimosAReceberCalculado += contaAReceber.ValorDeOutrosAcrescimosAReceber.ToDecimal();
                        valorDeOutrosAcrescimosAReceberValido = true;
                    }
                }

                // Discounts are entered as a non-negative amount and subtracted in the per-title
                // check.
                bool valorDosDescontosAAplicarValido = false;
                if (contaAReceber.ValorDosDescontosAAplicar != null)
                {
                    if (contaAReceber.ValorDosDescontosAAplicar.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor dos descontos a aplicar deve conter no máximo 17 dígitos."));
                    else if (!contaAReceber.ValorDosDescontosAAplicar.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor dos descontos a aplicar não numérico."));
                    else if (contaAReceber.ValorDosDescontosAAplicar.ToDecimal() < 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor dos descontos a aplicar deve ser maior ou igual a zero."));
                    else
                    {
                        valorDosDescontosAAplicarCalculado += contaAReceber.ValorDosDescontosAAplicar.ToDecimal();
                        valorDosDescontosAAplicarValido = true;
                    }
                }

                bool valorTotalValido = false;
                if (contaAReceber.ValorTotal != null)
                {
                    if (contaAReceber.ValorTotal.Length > 17)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor total deve conter no máximo 17 dígitos."));
                    else if (!contaAReceber.ValorTotal.IsDecimal())
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor total não numérico."));
                    else if (contaAReceber.ValorTotal.ToDecimal() <= 0)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "O valor total deve ser maior que zero."));
                    else
                    {
                        valorTotalCalculado += contaAReceber.ValorTotal.ToDecimal();
                        valorTotalValido = true;
                    }
                }

                if (valorPrincipalValido && valorDosJurosAReceberValido && valorDaMultaAReceberValido && valorDeOutrosAcrescimosAReceberValido && valorDosDescontosAAplicarValido && valorTotalValido)
                {
                    decimal valorPrincipal = contaAReceber.ValorPrincipal.ToDecimal();
                    decimal valorDosJurosAReceber = contaAReceber.ValorDosJurosAReceber.ToDecimal();
                    decimal valorDaMultaAReceber = contaAReceber.ValorDaMultaAReceber.ToDecimal();
                    decimal valorDeOutrosAcrescimosAReceber = contaAReceber.ValorDeOutrosAcrescimosAReceber.ToDecimal();
                    decimal valorDosDescontosAAplicar = contaAReceber.ValorDosDescontosAAplicar.ToDecimal();
                    decimal valorTotal = contaAReceber.ValorTotal.ToDecimal();
                    // Per-title rule for receivables: principal + interest + fine + other
                    // additions - discounts = total, compared exactly. Example: 1000 + 10 + 20 + 5
                    // - 35 = 1000. The check is skipped unless all six values were present and
                    // valid.
                    if (valorPrincipal + valorDosJurosAReceber + valorDaMultaAReceber + valorDeOutrosAcrescimosAReceber - valorDosDescontosAAplicar != valorTotal)
                        AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Valor total informado não confere com o calculado."));
                }

                if (contaAReceber.Observacoes != null && contaAReceber.Observacoes.Length > 150)
                    AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "As observações devem conter no máximo 150 caractes."));
                
                // Same gate as for payables: the stored-title lookup needs a known operation and a
                // numeric origin id.
                if (operacaoPreenchida is false || idOrigemValido is false) continue;

                switch (contaAReceber.Operacao)
                {
                    case "INCLUSAO":
                        if (contasAReceberAtuais.ContainsKey(contaAReceber.IdOrigem.ToInt()))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"A conta a receber com id {contaAReceber.IdOrigem.ToInt()} JÁ consta no sistema."));
                        break;
                    case "ALTERACAO":
                    case "EXCLUSAO":
                        // Same rule as for payables: an existing title with receipts cannot be
                        // changed or deleted. A successful match attaches the stored BO, and later
                        // steps read it.
                        if (!contasAReceberAtuais.ContainsKey(contaAReceber.IdOrigem.ToInt()))
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, $"A conta a receber com id {contaAReceber.IdOrigem.ToInt()} NÃO consta no sistema."));
                        else if (contasAReceberAtuais[contaAReceber.IdOrigem.ToInt()].Recebimentos.Any())
                            AdicionaErro(new Erro(++numeroDoErro, item.Sequencia, "Operação não permitida para títulos já recebidos."));
                        else contaAReceber.ContaAReceberBO = contasAReceberAtuais[contaAReceber.IdOrigem.ToInt()];
                        break;
                }
            }
            // Summary fields are read in this order: count, principal, interest, fine, other
            // additions, discounts, total.
            var sumarioDeContasAReceber = new SumarioDeContasAReceber(this.Sumario);
            // The count check includes every item, as it does for payables.
            if (this.Itens.Count != sumarioDeContasAReceber.NumeroDeRegistros)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Número de registros diferente do declarado."));
            // Example: accepted principals of 100 and 50 sum to 150, so a declared 150 passes.
            if (valorPrincipalCalculado != sumarioDeContasAReceber.ValorPrincipal)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor principal diferente do declarado."));
            if (valorDosJurosAReceverCalculado != sumarioDeContasAReceber.ValorDosJurosAReceber)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor dos juros diferente do declarado."));
            if (valorDaMultaAReceberCalculado != sumarioDeContasAReceber.ValorDaMultaAReceber)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor da multa diferente do declarado."));
            if (valorDeOutrosAcrescimosAReceberCalculado != sumarioDeContasAReceber.ValorDeOutrosAcrescimosAReceber)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor de outros acréscimos diferente do declarado."));
            if (valorDosDescontosAAplicarCalculado != sumarioDeContasAReceber.ValorDosDescontosAAplicar)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor dos descontos diferente do declarado."));
            // The total is compared last, so its error, when there is one, gets the highest
            // number.
            if (valorTotalCalculado != sumarioDeContasAReceber.ValorTotal)
                AdicionaErro(new Erro(++numeroDoErro, default(int?), "Soma do valor total diferente do declarado."));
        }

        /// <summary>
        /// Builds a new client/supplier BO for each INCLUSAO line, in item order. Errors recorded
        /// by validation are not consulted here, and the BOs are returned unsaved.
        /// </summary>
        public List<Financeiro.ClienteFornecedorBO> CriaClientesFornecedores()
        {
            var clientesFornecedoresBO = new List<Financeiro.ClienteFornecedorBO>();
            // Both ledger accounts are required up front. A missing parameter aborts the whole
            // creation with an exception before any record is built.
            var contaContabilCliente = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CLIENTES_MELMELIX");
            if(contaContabilCliente == null)
                throw new Exception("Conta contábil de clientes não parametrizada!");
            var contaContabilFornecedor = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_FORNECEDORES_MELMELIX");
            if(contaContabilFornecedor == null)
                throw new Exception("Conta contábil de fornecedores não parametrizada!");
            // Deferred query over the items, enumerated once by the loop.
            var clientesFornecedores = from i in Itens
                select i.ClienteFornecedor;
            foreach (var clienteFornecedor in clientesFornecedores)
            {
                // Exact text comparison, so only lines whose trimmed operation is INCLUSAO are
                // built.
                if (!(clienteFornecedor.Operacao == "INCLUSAO"))
                    continue;
                var cliente = new Financeiro.ClienteFornecedorBO();
                // adapta fills every mapped field and assigns this import's repository when the BO
                // has none.
                adapta(clienteFornecedor, cliente);
                // The client or supplier ledger account is assigned only when the matching flag is
                // "1". Otherwise it is null, and a posting later reads that as account 0 through
                // GetValueOrDefault.
                cliente.IdContaCliente = clienteFornecedor.IsCliente == "1" ? contaContabilCliente.Id : null;
                cliente.IdContaFornecedor = clienteFornecedor.IsFornecedor == "1" ? contaContabilFornecedor.Id : null;
                clientesFornecedoresBO.Add(cliente);
            }
            return clientesFornecedoresBO;
        }

        /// <summary>
        /// Overwrites the stored client/supplier of each ALTERACAO line with the values from the
        /// line, and returns the records unsaved.
        /// </summary>
        public List<Financeiro.ClienteFornecedorBO> AlteraClientesFornecedores()
        {
            var clientesFornecedoresBO = new List<Financeiro.ClienteFornecedorBO>();
            // All stored records, keyed by Id, so the record matched during validation can be
            // found.
            var clientesFornecedoresAtuais = repositorio.ClientesFornecedores.ListaClientesFornecedores().ToDictionary(c => c.Id);
            var clientesFornecedores = from i in Itens
                select i.ClienteFornecedor;
            foreach (var clienteFornecedor in clientesFornecedores)
            {
                if (!(clienteFornecedor.Operacao == "ALTERACAO"))
                    continue;
                // Uses the Id resolved during validation to fetch the stored record to overwrite.
                var cliente = clientesFornecedoresAtuais[clienteFornecedor.Id];
                if (cliente == null)
                    throw new Exception($"Cliente/fornecedor {clienteFornecedor.Id} não encontrado!");
                // adapta overwrites every mapped field, including flags and protest settings. The
                // ledger account ids set at creation are left as stored.
                adapta(clienteFornecedor, cliente);
                clientesFornecedoresBO.Add(cliente);
            }
            return clientesFornecedoresBO;
        }

        /// <summary>
        /// Builds one new payable BO per INCLUSAO line and returns them unsaved.
        /// </summary>
        public List<ContaAPagarBO> CriaContaAPagar()
        {
            var contasAPagarBO = new List<ContaAPagarBO>();
            // IsInclusao is the exact INCLUSAO test on the trimmed operation.
            var contasAPagar = from i in Itens
                where i.ContaAPagar.IsInclusao
                select i.ContaAPagar;
            foreach (var contaAPagar in contasAPagar)
            {
                var contaAPagarBO = new ContaAPagarBO();
                // The new BO is attached to the item before it is saved. The accounting step later
                // reads it from the item, and its Id is 0 until persistence assigns one.
                contaAPagar.ContaAPagarBO = contaAPagarBO;
                adapta(contaAPagar, contaAPagarBO);
                // The business unit always comes from the import header, never from the line.
                contaAPagarBO.IdUnidadeDeNegocio = this.IdUnidadeDeNegocio;
                contasAPagarBO.Add(contaAPagarBO);
            }
            return contasAPagarBO;
        }

        /// <summary>
        /// Applies each ALTERACAO line to the stored title that validation attached, and returns
        /// the changed BOs.
        /// </summary>
        public List<ContaAPagarBO> AlteraContasAPagar()
        {
            var contasAPagarBO = new List<ContaAPagarBO>();
            var contasAPagar = from i in Itens
                               where i.ContaAPagar.IsAlteracao
                select i.ContaAPagar;
            foreach (var contaAPagar in contasAPagar)
            {
                // Relies on ValidaContasAPagar having attached the stored title. A missing BO
                // means validation did not accept this item, and an exception is raised.
                var contaAPagarBO = contaAPagar.ContaAPagarBO;
                if (contaAPagarBO == null)
                    throw new Exception($"Conta a pagar {contaAPagar.IdOrigem} não encontrada!");
                adapta(contaAPagar, contaAPagarBO);
                // The header's business unit replaces whatever the stored title held.
                contaAPagarBO.IdUnidadeDeNegocio = this.IdUnidadeDeNegocio;
                contasAPagarBO.Add(contaAPagarBO);
            }
            return contasAPagarBO;
        }

        /// <summary>
        /// Builds one posting per included or changed payable, plus an interest-provision posting
        /// when interest is positive. It expects the BOs attached by CriaContaAPagar or validation.
        /// </summary>
        public List<LancamentoContabilBO> ContabilizaContasAPagar()
        {
            var lancamentos = new List<LancamentoContabilBO>();

            // Calcula os idsDeContaAPagar
            var contasAPagarBO = from i in Itens
                                 where i.ContaAPagar.Operacao == "INCLUSAO" || i.ContaAPagar.Operacao == "ALTERACAO"
                                 select i.ContaAPagar.ContaAPagarBO;

            // Only titles that already have an Id can have postings to look up. New titles with Id
            // 0 get a fresh posting with Id 0.
            var idsDeContaAPagar = contasAPagarBO.Where(c => c.Id > 0)
                .Select(c => c.Id)
                .Distinct()
                .ToList();

            // Calcula lançamentos existentes
            var lancamentosAtuais = repositorio.LancamentosContabeis
                .Lista("ContasAPagar", idsDeContaAPagar)
                .ToDictionary(l => l.IdOrigem);

            // Exclui lançamentos da provisão de juros existentes.
            repositorio.LancamentosContabeis.Exclui("ProvisaoDeJuros", idsDeContaAPagar);

            // The deferred query above runs again here. The cached views return the same BO
            // instances both times.
            foreach (var contaAPagar in contasAPagarBO)
            {
                // O lançamento atual existe?
                var lancamentoAtual = contaAPagar.Id != 0 && lancamentosAtuais.ContainsKey(contaAPagar.Id)
                    ? lancamentosAtuais[contaAPagar.Id]
                    : null;

                // Número do documento
                var numeroDocumento = string.IsNullOrWhiteSpace(contaAPagar.NumeroDocumento)
                    ? string.Empty
                    : "DOC." + contaAPagar.NumeroDocumento + " ";

                // id do lançamento
                var idLancamentoAtual = lancamentoAtual != null
                    ? lancamentoAtual.Id
                    : 0;

                // Passing the existing posting's Id makes the result an update of that posting
                // instead of a second posting for the same title.
                var lancamentoContasAPagar = CriaLancamentoContaAPagar(contaAPagar, numeroDocumento, idLancamentoAtual);

                // One posting per title, added before that title's provision posting, so the list
                // alternates wherever interest exists.
                lancamentos.Add(lancamentoContasAPagar);

                // Juros provisionados
                if (contaAPagar.ValorDosJurosProvisionados > 0)
                {
                    // Provision postings of stored titles were deleted above, so each run leaves
                    // one provision posting per title with positive interest. A change that lowers
                    // the interest to 0 leaves none.
                    var lancamentoProvisaoDeJuros = CriaLancamentoProvisãoDeJuros(contaAPagar, numeroDocumento);
                    lancamentos.Add(lancamentoProvisaoDeJuros);
                }
            }

            return lancamentos;
        }


        /// <summary>
        /// Builds one new receivable BO per INCLUSAO line, copies the matched client's protest
        /// settings, and returns the BOs unsaved.
        /// </summary>
        public List<ContaAReceberBO> CriaContaAReceber()
        {
            var contasAReceberBO = new List<ContaAReceberBO>();
            var contasAReceber = from i in Itens
                                 where i.ContaAReceber.IsInclusao
                                 select i.ContaAReceber;
            foreach (var contaAReceber in contasAReceber)
            {
                var contaAReceberBO = new ContaAReceberBO();
                // Attached before adapta, so the item view and the returned list share one
                // instance, which ContabilizaContasAReceber reads later.
                contaAReceber.ContaAReceberBO = contaAReceberBO;
                adapta(contaAReceber, contaAReceberBO);
                contaAReceberBO.IdUnidadeDeNegocio = this.IdUnidadeDeNegocio;
                // Protest settings are copied from the client, which requires the Cliente
                // navigation of the new BO to be loaded through the repository.
                contaAReceberBO.IsProtestar = contaAReceberBO.Cliente.IsProtestar;
                contaAReceberBO.DiasProtesto = contaAReceberBO.Cliente.DiasProtesto;
                contasAReceberBO.Add(contaAReceberBO);
            }
            return contasAReceberBO;
        }

        /// <summary>
        /// Applies changed receivable lines to the stored titles that ValidaContasAReceber
        /// attached.
        /// </summary>
        public List<ContaAReceberBO> AlteraContasAReceber()
        {
            var contasAReceberBO = new List<ContaAReceberBO>();
            // The filter reads the payable view's IsAlteracao. That tests position 1 of the same
            // line, where the receivable view also reads its operation, so it selects the
            // receivable changes.
            var contasAReceber = from i in Itens
                where i.ContaAPagar.IsAlteracao
                select i.ContaAReceber;
            foreach (var contaAReceber in contasAReceber)
            {
                var contaAReceberBO = contaAReceber.ContaAReceberBO;
                if (contaAReceberBO == null)
                    throw new Exception($"Conta a receber {contaAReceber.IdOrigem} não encontrada!");
                adapta(contaAReceber, contaAReceberBO);
                contaAReceberBO.IdUnidadeDeNegocio = this.IdUnidadeDeNegocio;
                contasAReceberBO.Add(contaAReceberBO);
            }
            return contasAReceberBO;
        }

        /// <summary>
        /// Same approach as for payables, but with no interest provision and nothing deleted
        /// beforehand.
        /// </summary>
        public List<LancamentoContabilBO> ContabilizaContasAReceber()
        {
            var lancamentos = new List<LancamentoContabilBO>();

            // Calcula os idsDeContasAReceber
            var contasAReceberBO = from i in Itens
                                   where i.ContaAReceber.IsInclusao || i.ContaAReceber.IsAlteracao
                                   select i.ContaAReceber.ContaAReceberBO;
                                   
            // Only stored titles have postings to find. New titles carry Id 0.
            var idsDeContasAReceber = contasAReceberBO.Where(c => c.Id > 0)
                .Select(c => c.Id)
                .Distinct()
                .ToList();

            // Calcula lançamentos existentes
            var lancamentosAtuais = repositorio.LancamentosContabeis.Lista("ContasAReceber", idsDeContasAReceber).ToDictionary(l => l.IdOrigem);

            // As for payables, an existing posting's Id is reused so the result updates that
            // posting.
            foreach (var contaAReceber in contasAReceberBO)
            {
                // O lançamento atual existe?
                var lancamentoAtual = contaAReceber.Id != 0 && lancamentosAtuais.ContainsKey(contaAReceber.Id)
                    ? lancamentosAtuais[contaAReceber.Id]
                    : null;

                // Número do documento
                var numeroDocumento = string.IsNullOrWhiteSpace(contaAReceber.NumeroDocumento)
                    ? string.Empty
                    : "DOC." + contaAReceber.NumeroDocumento + " ";

                // Id do lançamento
                var idLancamentoAtual = lancamentoAtual != null
                    ? lancamentoAtual.Id
                    : 0;

                var lancamentoContaAReceber = CriaLancamentoContaAReceber(contaAReceber, numeroDocumento, idLancamentoAtual);

                lancamentos.Add(lancamentoContaAReceber);
            }

            return lancamentos;
        }

        /// <summary>
        /// Flags are stored as bool from "1". Any other text becomes false, which validation
        /// already limits to "0".
        /// </summary>
        private void adapta(ClienteFornecedor clifor, Financeiro.ClienteFornecedorBO cliforBO)
        {
            cliforBO.Ativo = clifor.Ativo == "1";
            cliforBO.Bairro = clifor.Bairro;
            cliforBO.Cep = clifor.Cep;
            // Both tax ids are copied as read, whatever the person type.
            cliforBO.Cnpj = clifor.Cnpj;
            cliforBO.Complemento = clifor.Complemento;
            cliforBO.Cpf = clifor.Cpf;
            cliforBO.Email = clifor.Email;
            cliforBO.EmailNFe = clifor.EmailNFe;
            cliforBO.EmailNotificacaoPagamentos = clifor.EmailNotificacaoPagamentos;
            cliforBO.Fax = clifor.Fax;
            cliforBO.FormaDeCobranca = clifor.FormaDeCobranca;
            // 0 unless validation resolved the municipality.
            cliforBO.IdMunicipio = clifor.IdMunicipio;
            cliforBO.InscricaoEstadual = clifor.InscricaoEstadual;
            cliforBO.InscricaoMunicipal = clifor.InscricaoMunicipal;
            cliforBO.IsCliente = clifor.IsCliente == "1";
            cliforBO.IsFornecedor = clifor.IsFornecedor == "1";
            cliforBO.Juridica = clifor.Juridica == "1";
            cliforBO.Logradouro = clifor.Logradouro;
            cliforBO.Nome = clifor.Nome;
            cliforBO.NomeFantasia = clifor.NomeFantasia;
            cliforBO.Numero = clifor.Numero;
            // The country goes to CodigoIsoDoPais, the stored field the validation key is built
            // from.
            cliforBO.CodigoIsoDoPais = clifor.Pais;
            // An existing repository on the BO is kept, and only a new BO receives this import's
            // repository.
            cliforBO.Repositorio = cliforBO.Repositorio ?? this.repositorio;
            cliforBO.Rg = clifor.Rg;
            cliforBO.Telefone = clifor.Telefone;
            cliforBO.Telefone1 = clifor.Telefone1;
            cliforBO.Telefone2 = clifor.Telefone2;
            // IsProtestar is read from the parameters here and again on the next statement, so
            // each record makes two reads.
            cliforBO.IsProtestar = this.IsProtestar;
            // The protest day count is forced to 0 when protest is not enabled in the system
            // parameters.
            cliforBO.DiasProtesto = this.IsProtestar ? this.DiasProtesto : 0;
        }

        private void adapta(ContaAPagar contaAPagar, ContaAPagarBO contaAPagarBO)
        {
            contaAPagarBO.CodigoDeBarras = contaAPagar.CodigoDeBarras;
            // The emission date stored on the title is the import's transaction date, not the date
            // in the line. The line's date is used only to pick the agricultural year.
            contaAPagarBO.DataEmissao = this.DataDaTransacao.Date;
            // Requires the due date in dd/MM/yyyy format. Value throws if it does not parse, so
            // validation must have accepted it first. The cash-flow date and the due date are the
            // same.
            contaAPagarBO.DataFluxoDeCaixa = contaAPagar.DataVencimento.ToDateTime("dd/MM/yyyy").Value;
            contaAPagarBO.DataVencimento = contaAPagarBO.DataFluxoDeCaixa;
            contaAPagarBO.FormaDeCobranca = contaAPagar.FormaDeCobranca;
            contaAPagarBO.IdAnoAgricola = contaAPagar.IdAnoAgricola;
            // The text was already checked as numeric by validation, and ToInt gives the stored
            // id.
            contaAPagarBO.IdEmpresa = contaAPagar.IdEmpresa.ToInt();
            contaAPagarBO.IdOrigem = contaAPagar.IdOrigem.ToInt();
            // 0 when validation did not resolve the supplier.
            contaAPagarBO.IdFornecedor = contaAPagar.IdFornecedor;
            contaAPagarBO.IdMoeda = contaAPagar.IdMoeda.ToInt();
            contaAPagarBO.NumeroDocumento = contaAPagar.NumeroDocumento;
            contaAPagarBO.NumeroParcela = contaAPagar.NumeroParcela;
            contaAPagarBO.Observacoes = contaAPagar.Observacoes;
            // "Integracao" is the same value validation uses when fetching stored titles, so a
            // title created here is found by a later import of the same origin id.
            contaAPagarBO.Origem = "Integracao";
            contaAPagarBO.Repositorio = repositorio;
            contaAPagarBO.Tipo = "Titulo";
            // Valor holds the line's total (principal plus interest), while the ledger posts the
            // principal only.
            contaAPagarBO.Valor = contaAPagar.ValorTotal.ToDecimal();
            // Interest and principal are stored separately. ContabilizaContasAPagar posts each of
            // them.
            contaAPagarBO.ValorDosJurosProvisionados = contaAPagar.ValorDosJurosProvisionados.ToDecimal();
            contaAPagarBO.ValorPrincipal = contaAPagar.ValorPrincipal.ToDecimal();
        }

        private void adapta(ContaAReceber contaAReceber, ContaAReceberBO contaAReceberBO)
        {
            // Receivables take today's date as their emission date, unlike payables, which take
            // the transaction date.
            contaAReceberBO.DataEmissao = DateTime.Today;
            // The due date also serves as the cash-flow date and is parsed with the fixed pattern
            // dd/MM/yyyy.
            contaAReceberBO.DataFluxoDeCaixa = contaAReceber.DataVencimento.ToDateTime("dd/MM/yyyy").Value;
            contaAReceberBO.DataVencimento = contaAReceberBO.DataFluxoDeCaixa;
            contaAReceberBO.IdAnoAgricola = contaAReceber.IdAnoAgricola;
            // 0 when validation did not resolve the client.
            contaAReceberBO.IdCliente = contaAReceber.IdCliente;
            contaAReceberBO.IdEmpresa = contaAReceber.IdEmpresa.ToInt();
            contaAReceberBO.IdOrigem = contaAReceber.IdOrigem.ToInt();
            contaAReceberBO.IdMoeda = contaAReceber.IdMoeda.ToInt();
            contaAReceberBO.NumeroDocumento = contaAReceber.NumeroDocumento;
            contaAReceberBO.NumeroParcela = contaAReceber.NumeroParcela;
            contaAReceberBO.Observacoes = contaAReceber.Observacoes;
            // The same origin value that validation queries with.
            contaAReceberBO.Origem = "Integracao";
            contaAReceberBO.Repositorio = repositorio;
            contaAReceberBO.Tipo = "Titulo";
            contaAReceberBO.ValorPrincipal = contaAReceber.ValorPrincipal.ToDecimal();
            contaAReceberBO.ValorDosJurosAReceber = contaAReceber.ValorDosJurosAReceber.ToDecimal();
            contaAReceberBO.ValorDaMultaAReceber = contaAReceber.ValorDaMultaAReceber.ToDecimal();
            contaAReceberBO.ValorDeOutrosAcrescimosAReceber = contaAReceber.ValorDeOutrosAcrescimosAReceber.ToDecimal();
            // The line's total is not copied. Only the five components are stored.
            contaAReceberBO.ValorDosDescontosAAplicar = contaAReceber.ValorDosDescontosAAplicar.ToDecimal();
        }

        /// <summary>
        /// Debits the import's ledger account and credits the supplier's ledger account for the
        /// principal. Both entries have equal values, so the posting balances.
        /// </summary>
        private LancamentoContabilBO CriaLancamentoContaAPagar(Domain.Financeiro.ContaAPagarBO contaAPagar, string numeroDocumento, int idLancamentoAtual)
        {
            // Lançamento da conta a pagar
            var lancamentoContaAPagar = new LancamentoContabilBO
            {
                DataReferencia = contaAPagar.DataEmissao,
                Historico = $"CONTA A PAGAR A {contaAPagar.Fornecedor.Nome} {numeroDocumento}VENCIMENTO {contaAPagar.DataVencimento:dd/MM/yyyy}",
                Id = idLancamentoAtual,
                IdAnoAgricola = contaAPagar.IdAnoAgricola,
                IdEmpresa = contaAPagar.IdEmpresa,
                IdOrigem = contaAPagar.Id,
                IsTransferenciaDeSaldo = true,
                NumeroDocumento = contaAPagar.NumeroDocumento,
                Origem = "ContasAPagar",
                Repositorio = repositorio,
                Valor = contaAPagar.ValorPrincipal
            };

            // Partida 0 - Débito
            var partida0 = new LancamentoContabilBO.Partida
            {
                IdContaContabil = this.IdContaContabil,
                ValorDebito = contaAPagar.ValorPrincipal
            };

            // Partida 1 - Crédito
            var partida1 = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaAPagar.IdFornecedor,
                IdContaContabil = contaAPagar.Fornecedor.IdContaFornecedor.GetValueOrDefault(),
                ValorCredito = contaAPagar.ValorPrincipal
            };

            // Example history: supplier ALFA with document 123 gives "CONTA A PAGAR A ALFA DOC.123
            // VENCIMENTO" followed by the due date. With no document, the prefix is empty and a
            // single space remains before VENCIMENTO.
            lancamentoContaAPagar.AdicionaPartida(partida0);
            // The posting's NumeroDocumento is the bare document number, while the provision
            // posting stores the DOC.-prefixed text.
            lancamentoContaAPagar.AdicionaPartida(partida1);
            // Returned unsaved. Its Id is the existing posting's Id, or 0 for a new one.
            return lancamentoContaAPagar;
        }

        /// <summary>
        /// Both entries use the import's ledger account for the provisioned interest. They net to
        /// zero on that account and carry the supplier on the credit side.
        /// </summary>
        private LancamentoContabilBO CriaLancamentoProvisãoDeJuros(Domain.Financeiro.ContaAPagarBO contaAPagar, string numeroDocumento)
        {
            // Lançamento da provisão de juros
            var lancamentoProvisaoDeJuros = new LancamentoContabilBO
            {
                Origem = "ProvisaoDeJuros",
                IdOrigem = contaAPagar.Id,
                DataReferencia = contaAPagar.DataEmissao.Value,
                Historico = $"PROVISÃO DE JUROS A PAGAR A {contaAPagar.Fornecedor.Nome} VENCIMENTO {contaAPagar.DataVencimento:dd/MM/yyyy}",
                IdAnoAgricola = contaAPagar.IdAnoAgricola,
                IdEmpresa = contaAPagar.IdEmpresa,
                NumeroDocumento = numeroDocumento,
                IsTransferenciaDeSaldo = true,
                Repositorio = repositorio,
                Valor = contaAPagar.ValorDosJurosProvisionados
            };

            // Partida 0 - Débito
            var partida0 = new LancamentoContabilBO.Partida
            {
                IdContaContabil = this.IdContaContabil,
                ValorDebito = contaAPagar.ValorDosJurosProvisionados
            };

            // Partida 1 - Crédito
            var partida1 = new LancamentoContabilBO.Partida
            {
                ValorCredito = contaAPagar.ValorDosJurosProvisionados,
                IdContaContabil = this.IdContaContabil,
                IdClienteFornecedor = contaAPagar.IdFornecedor
            };

            // DataReferencia takes DataEmissao.Value, so the BO's emission date must be set, as
            // adapta does.
            lancamentoProvisaoDeJuros.AdicionaPartida(partida0);
            lancamentoProvisaoDeJuros.AdicionaPartida(partida1);

            // Id is not set here, unlike on the payable posting. Earlier provision postings are
            // deleted in ContabilizaContasAPagar instead of being updated.
            return lancamentoProvisaoDeJuros;
        }

        /// <summary>
        /// Debits the client's ledger account and credits the import's account for the principal.
        /// Any interest, fine, additions and discounts are not posted.
        /// </summary>
        private LancamentoContabilBO CriaLancamentoContaAReceber(Domain.Financeiro.ContaAReceberBO contaAReceber, string numeroDocumento, int idLancamentoAtual)
        {
            // Lançamento da conta a receber
            var lancamentoContaAReceber = new LancamentoContabilBO
            {
                DataReferencia = contaAReceber.DataEmissao,
                Historico = $"CONTA A RECEBER DE {contaAReceber.Cliente.Nome} {numeroDocumento}VENCIMENTO {contaAReceber.DataVencimento:dd/MM/yyyy}",
                Id = idLancamentoAtual,
                IdAnoAgricola = contaAReceber.IdAnoAgricola,
                IdEmpresa = contaAReceber.IdEmpresa,
                IdOrigem = contaAReceber.Id,
                IsTransferenciaDeSaldo = true,
                NumeroDocumento = contaAReceber.NumeroDocumento,
                Origem = "ContasAReceber",
                Repositorio = repositorio,
                Valor = contaAReceber.ValorPrincipal
            };

            // Partida 0 - Débito
            var partida0 = new LancamentoContabilBO.Partida
            {
                IdClienteFornecedor = contaAReceber.IdCliente,
                IdContaContabil = contaAReceber.Cliente.IdContaCliente.GetValueOrDefault(),
                ValorDebito = contaAReceber.ValorPrincipal
            };

            // Partida 1 - Crédito
            var partida1 = new LancamentoContabilBO.Partida
            {
                IdContaContabil = this.IdContaContabil,
                ValorCredito = contaAReceber.ValorPrincipal
            };

            // Example history: client ALFA with document 45 gives "CONTA A RECEBER DE ALFA DOC.45
            // VENCIMENTO" followed by the due date.
            lancamentoContaAReceber.AdicionaPartida(partida0);
            // When the client has no client account, GetValueOrDefault makes the debit account 0.
            lancamentoContaAReceber.AdicionaPartida(partida1);
            // Returned unsaved. Its Id is the existing posting's Id, or 0.
            return lancamentoContaAReceber;
        }

        /// <summary>
        /// Parses the batch's declared totals from the summary in this order: count, principal,
        /// total, interest.
        /// </summary>
        public class SumarioDeContasAPagar
        {
            /// <summary>
            /// Summary fields are split at ';' with blanks kept, so an empty field keeps later
            /// positions in place. Example: "3;1500;1525;25" declares 3 records, principal 1500,
            /// total 1525 and interest 25.
            /// </summary>
            private readonly string[] campos;

            /// <summary>
            /// A missing or blank summary field reads as 0. An empty summary therefore declares
            /// zero records and zero totals, which only an empty batch matches.
            /// </summary>
            public int NumeroDeRegistros => campos != null && campos.Length > 0 && !string.IsNullOrWhiteSpace(campos[0])
                ? campos[0].Trim().ToInt()
                : 0;

            /// <summary>
            /// Trimmed before parsing, like the count.
            /// </summary>
            public decimal ValorPrincipal => campos != null && campos.Length > 1 && !string.IsNullOrWhiteSpace(campos[1])
                ? campos[1].Trim().ToDecimal()
                : 0;

            public decimal ValorTotal => campos != null && campos.Length > 2 && !string.IsNullOrWhiteSpace(campos[2])
                ? campos[2].Trim().ToDecimal()
                : 0;

            /// <summary>
            /// Unlike the two fields above it, this value is not trimmed before parsing.
            /// </summary>
            public decimal ValorDosJurosProvisionados => campos != null && campos.Length > 3 && !string.IsNullOrWhiteSpace(campos[3])
                ? campos[3].ToDecimal()
                : 0;

            /// <summary>
            /// Null or empty text leaves campos null, and every getter then returns 0.
            /// </summary>
            public SumarioDeContasAPagar(string sumario)
            {
                this.campos = string.IsNullOrEmpty(sumario) 
                    ? null 
                    : sumario.Split(new[] { ';' }, StringSplitOptions.None);
            }
        }

        /// <summary>
        /// Declared totals for receivables in this order: count, principal, interest, fine, other
        /// additions, discounts, total.
        /// </summary>
        public class SumarioDeContasAReceber
        {
            /// <summary>
            /// Same splitting as the payable summary. Example: "2;150;0;0;0;10;140" declares 2
            /// records, principal 150, discounts 10 and total 140.
            /// </summary>
            private readonly string[] campos;

            /// <summary>
            /// Only the count is trimmed before ToInt. A blank count reads as 0.
            /// </summary>
            public int NumeroDeRegistros => campos != null && campos.Length > 0 && !string.IsNullOrWhiteSpace(campos[0])
                ? campos[0].Trim().ToInt()
                : 0;

            /// <summary>
            /// The receivable summary fields after the count are parsed without trimming.
            /// </summary>
            public decimal ValorPrincipal => campos != null && campos.Length > 1 && !string.IsNullOrWhiteSpace(campos[1])
                ? campos[1].ToDecimal()
                : 0;

            public decimal ValorDosJurosAReceber => campos != null && campos.Length > 2 && !string.IsNullOrWhiteSpace(campos[2])
                ? campos[2].ToDecimal()
                : 0;

            public decimal ValorDaMultaAReceber => campos != null && campos.Length > 3 && !string.IsNullOrWhiteSpace(campos[3])
                ? campos[3].ToDecimal()
                : 0;

            public decimal ValorDeOutrosAcrescimosAReceber => campos != null && campos.Length > 4 && !string.IsNullOrWhiteSpace(campos[4])
                ? campos[4].ToDecimal()
                : 0;

            public decimal ValorDosDescontosAAplicar => campos != null && campos.Length > 5 && !string.IsNullOrWhiteSpace(campos[5])
                ? campos[5].ToDecimal()
                : 0;

            /// <summary>
            /// Compared last in ValidaContasAReceber, against the sum of accepted totals.
            /// </summary>
            public decimal ValorTotal => campos != null && campos.Length > 6 && !string.IsNullOrWhiteSpace(campos[6])
                ? campos[6].ToDecimal()
                : 0;

            /// <summary>
            /// Null or empty text gives a null campos, and each getter then returns 0.
            /// </summary>
            public SumarioDeContasAReceber(string sumario)
            {
                this.campos = string.IsNullOrEmpty(sumario) ? null : sumario.Split(new[] { ';' }, StringSplitOptions.None);
            }
        }
    }
}
