/*
 * Turns a payment remittance DTO into CNAB 240 text by stacking fixed-width records, each built in
 * a private Registro buffer. Serializa writes the file header, then each batch that is present in
 * a fixed order (own-bank deposits, TED, Pix with key, Pix without key, every bank-slip batch),
 * then the file trailer. Each batch is written as its header, its detail records and its trailer.
 * Batch numbers, record counts and totals are copied from the DTO; only the J and J-52 sequence
 * numbers are counted here. Subclasses switch layouts through IsPadraoFebraban and
 * IsComSegmentoJ52, which the record builders check field by field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DataTransfer.DTO;

namespace Domain.Financeiro
{
    /// <summary>
    /// Writes a payment remittance as a CNAB 240 file: file header, one header, detail records
    /// (segments A/B for deposits and Pix, J and J-52 for bank slips) and trailer per batch, and
    /// the file trailer. Every record has 240 columns; numbers are zero-filled to the right
    /// margin, texts are upper case without accents, blank-filled to the left margin. The columns
    /// are those RemessaDePagamentosDeserializer reads back. The Itaú layout is the base; banks on
    /// the FEBRABAN standard also carry the agreement code and the agency check digits.
    /// </summary>
    public abstract class RemessaDePagamentosSerializer
    {
        /// <summary> True for banks that follow the FEBRABAN standard instead of the Itaú SISPAG variant. </summary>
        protected virtual bool IsPadraoFebraban => false;

        /// <summary> Whether each bank slip is followed by its J-52 record (payer, payee, final beneficiary). </summary>
        protected virtual bool IsComSegmentoJ52 => true;

        /// <summary>
        /// Null batches are left out rather than written empty, and LotesDeTitulos may itself be
        /// null. The batch methods are iterators, so their records are built only as AddRange
        /// enumerates them, in this order.
        /// </summary>
        public string Serializa(RemessaDePagamentosDTO remessa)
        {
            var linhas = new List<string> { cabecalhoDeArquivo(remessa.Cabecalho) };
            if (remessa.LoteDeDepositosProprioBanco != null)
                linhas.AddRange(loteDeDepositos(remessa.LoteDeDepositosProprioBanco));
            if (remessa.LoteDeTed != null)
                linhas.AddRange(loteDeDepositos(remessa.LoteDeTed));
            if (remessa.LoteDePixComChave != null)
                linhas.AddRange(loteDePix(remessa.LoteDePixComChave));
            if (remessa.LoteDePixSemChave != null)
                linhas.AddRange(loteDePix(remessa.LoteDePixSemChave));
            foreach (var lote in remessa.LotesDeTitulos ?? new List<RemessaDePagamentosDTO.LoteDeTitulos>())
                linhas.AddRange(loteDeTitulos(lote));
            linhas.Add(rodapeDeArquivo(remessa.Rodape));
            // The last record also gets its CRLF, so a remittance with a single three-record batch
            // yields five lines, each ending in CRLF.
            return string.Join("\r\n", linhas) + "\r\n";
        }

        #region Registros

        /// <summary>
        /// File header: batch 0000 and record type 0 in columns 4-8, generation time as
        /// ddMMyyyyHHmmss in 144-157. The file sequence number goes into 158-163 only on FEBRABAN;
        /// the Itaú layout gets zeros there.
        /// </summary>
        private string cabecalhoDeArquivo(RemessaDePagamentosDTO.CabecalhoDeArquivo c)
        {
            var r = new Registro();
            r.N(1, 3, c.CodigoDoBanco).N(4, 4, 0).N(8, 1, 0).N(15, 3, c.VersaoDoLayout).N(18, 1, c.TipoDeInscricaoDaEmpresa).N(19, 14, c.InscricaoDaEmpresa);
            // The null agency-account digit makes the FEBRABAN branch fall back to the account
            // digit, so columns 71 and 72 both hold it.
            contaDaEmpresa(r, c.CodigoDoConvenio, c.CodigoDaAgencia, c.DigitoVerificadorDaAgencia, c.NumeroDaContaCorrente, c.DigitoVerificadorDaConta, null);
            r.A(73, 30, c.NomeDaEmpresa).A(103, 30, c.NomeDoBanco).N(143, 1, c.CodigoRemessaRetorno)
             .A(144, 14, c.DataEHoraDaGeracao.ToString("ddMMyyyyHHmmss", CultureInfo.InvariantCulture))
             .N(158, 6, IsPadraoFebraban ? c.NumeroDoArquivo : 0).N(164, 3, 0).N(167, 5, c.DensidadeDeGravacao);
            return r.ToString();
        }

        /// <summary>
        /// Batch header: record type 1 in column 8 and the batch number in 4-7. The company block
        /// at 33-72 comes from contaDaEmpresa, which the file header shares, so both records lay
        /// out the account the same way.
        /// </summary>
        private string cabecalhoDeLote(int banco, int lote, string operacao, int tipoDePagamento, int formaDePagamento, int versao, int tipoDeInscricao, string inscricao,
            string convenio, int agencia, string dvAgencia, long conta, string dvConta, string dvAgenciaConta, string nome, string finalidade, string historico,
            string endereco, int numero, string complemento, string cidade, int cep, string uf)
        {
            var r = new Registro();
            r.N(1, 3, banco).N(4, 4, lote).N(8, 1, 1).A(9, 1, operacao).N(10, 2, tipoDePagamento).N(12, 2, formaDePagamento).N(14, 3, versao)
             .N(18, 1, tipoDeInscricao).N(19, 14, inscricao);
            contaDaEmpresa(r, convenio, agencia, dvAgencia, conta, dvConta, dvAgenciaConta);
            r.A(73, 30, nome).A(103, 30, finalidade).A(133, 10, historico).A(143, 30, endereco).N(173, 5, numero).A(178, 15, complemento)
             .A(193, 20, cidade).N(213, 8, cep).A(221, 2, uf);
            return r.ToString();
        }

        /// <summary>
        /// Columns 33-72: Itaú leaves the agreement and the agency digit blank and puts the account
        /// digit in 72; FEBRABAN carries the agreement (33-52) and the three check digits.
        /// </summary>
        private void contaDaEmpresa(Registro r, string convenio, int agencia, string dvAgencia, long conta, string dvConta, string dvAgenciaConta)
        {
            // Agency (53-57) and account (59-70) are written in both layouts; on Itaú, columns
            // 33-52, 58 and 71 stay blank.
            r.N(53, 5, agencia).N(59, 12, conta);
            if (IsPadraoFebraban)
                r.A(33, 20, convenio).A(58, 1, dvAgencia).A(71, 1, dvConta).A(72, 1, dvAgenciaConta ?? dvConta);
            else
                r.A(72, 1, dvConta);
        }

        /// <summary>
        /// Batch trailer: record type 5, the record count at 18-23 and the amount in cents at
        /// 24-41. For example, 1500.25 is written as 000000000000150025, and 42-59 are zero-filled.
        /// </summary>
        private string rodapeDeLote(int banco, int lote, int quantidadeDeRegistros, decimal valor)
        {
            return new Registro().N(1, 3, banco).N(4, 4, lote).N(8, 1, 5).N(18, 6, quantidadeDeRegistros).V(24, 18, valor).N(42, 18, 0).ToString();
        }

        /// <summary>
        /// File trailer: batch 9999 and record type 9, then the batch, record and
        /// reconciliation-account counts exactly as the DTO gives them.
        /// </summary>
        private string rodapeDeArquivo(RemessaDePagamentosDTO.RodapeDeArquivo r)
        {
            return new Registro().N(1, 3, r.CodigoDoBanco).N(4, 4, 9999).N(8, 1, 9).N(18, 6, r.QuantidadeDeLotes).N(24, 6, r.QuantidadeDeRegistros)
                .N(30, 6, r.QuantidadeDeContasParaConciliacao).ToString();
        }

        /// <summary>
        /// Serves both own-bank deposits and TED. Each deposit yields segment A plus segment B only
        /// when SegmentoB is set, so a deposit without it contributes a single record.
        /// </summary>
        private IEnumerable<string> loteDeDepositos(RemessaDePagamentosDTO.LoteDeDepositos lote)
        {
            var c = lote.Cabecalho;
            yield return cabecalhoDeLote(c.CodigoDoBanco, c.CodigoDoLote, c.TipoDeOperacao, c.TipoDePagamento, c.FormaDePagamento, c.VersaoDoLayout, c.TipoDeInscricaoDaEmpresa,
                c.InscricaoDaEmpresa, c.CodigoDoConvenio, c.CodigoDaAgencia, c.DigitoVerificadorDaAgencia, c.NumeroDaContaCorrente, c.DigitoVerificadorDaConta,
                c.DigitoVerificadorDaAgenciaConta, c.NomeDaEmpresa, c.FinalidadeDoLote, c.Historico, c.EnderecoDaEmpresa, c.NumeroDoLocal, c.ComplementoDoEndereco,
                c.NomeDaCidade, c.Cep, c.SiglaDoEstado);
            foreach (var d in lote.Depositos)
            {
                var a = d.SegmentoA;
                // A null transfer type makes A leave columns 218-219 blank for plain deposits.
                yield return segmentoA(a.CodigoDoBanco, a.CodigoDoLote, a.NumeroDoRegistro, a.TipoDeMovimento, a.CodigoDaInstrucao, a.CodigoDaCamaraCentralizadora,
                    a.CodigoDoBancoFavorecido, a.CodigoDaAgenciaFavorecida, a.DigitoVerificadorDaAgenciaFavorecida, a.NumeroDaContaFavorecida,
                    a.DigitoVerificadorDaContaFavorecida, a.DigitoVerificadorDaAgenciaContaFavorecida, a.NomeDoFavorecido, a.NumeroDoDocumentoDoPagador,
                    a.DataDePagamento, a.TipoDeMoeda, a.QuantidadeDeMoeda, a.ValorDoPagamento, null, a.CodigoDaFinalidade, a.AvisoAoFavorecido, a.InscricaoDoFavorecido);
                var b = d.SegmentoB;
                if (b == null)
                    continue;
                var r = new Registro().N(1, 3, b.CodigoDoBanco).N(4, 4, b.CodigoDoLote).N(8, 1, 3).N(9, 5, b.NumeroDoRegistro).A(14, 1, "B")
                    .N(18, 1, b.TipoDeInscricaoDoFavorecido).N(19, 14, b.InscricaoDoFavorecido).A(33, 30, b.EnderecoDoFavorecido).N(63, 5, b.NumeroDoLocal)
                    .A(68, 15, b.ComplementoDoEndereco).A(83, 15, b.Bairro).A(98, 20, b.NomeDaCidade).N(118, 8, b.Cep).A(126, 2, b.SiglaDoEstado);
                // FEBRABAN carries the document's due date and amounts in 128-226. A MinValue due
                // date is left blank here, whereas D would write zeros; Itaú uses the same span
                // for the e-mail, kept in its original case.
                if (IsPadraoFebraban)
                    r.A(128, 8, b.DataDeVencimento == DateTime.MinValue ? "" : b.DataDeVencimento.ToString("ddMMyyyy", CultureInfo.InvariantCulture))
                     .V(136, 15, b.ValorDoDocumento).V(151, 15, b.ValorDoAbatimento).V(166, 15, b.ValorDoDesconto).V(181, 15, b.ValorDaMora)
                     .V(196, 15, b.ValorDaMulta).A(211, 15, b.CodigoDoDocumentoDoFavorecido).N(226, 1, b.AvisoAoFavorecido);
                else
                    r.A(128, 100, b.Email, false);
                yield return r.ToString();
            }
            yield return rodapeDeLote(lote.Rodape.CodigoDoBanco, lote.Rodape.CodigoDoLote, lote.Rodape.QuantidadeDeRegistros, lote.Rodape.ValorDosPagamentos);
        }

        /// <summary>
        /// Same shape as the deposit batch, but segment A carries the Pix transfer type and segment
        /// B the Pix key data in both layouts.
        /// </summary>
        private IEnumerable<string> loteDePix(RemessaDePagamentosDTO.LoteDeTransferenciasPix lote)
        {
            var c = lote.Cabecalho;
            yield return cabecalhoDeLote(c.CodigoDoBanco, c.CodigoDoLote, c.TipoDeOperacao, c.TipoDePagamento, c.FormaDePagamento, c.VersaoDoLayout, c.TipoDeInscricaoDaEmpresa,
                c.InscricaoDaEmpresa, c.CodigoDoConvenio, c.CodigoDaAgencia, c.DigitoVerificadorDaAgencia, c.NumeroDaContaCorrente, c.DigitoVerificadorDaConta,
                c.DigitoVerificadorDaAgenciaConta, c.NomeDaEmpresa, c.FinalidadeDoLote, c.Historico, c.EnderecoDaEmpresa, c.NumeroDoLocal, c.ComplementoDoEndereco,
                c.NomeDaCidade, c.Cep, c.SiglaDoEstado);
            foreach (var t in lote.Transferencias)
            {
                var a = t.SegmentoA;
                yield return segmentoA(a.CodigoDoBanco, a.CodigoDoLote, a.NumeroDoRegistro, a.TipoDeMovimento, a.CodigoDaInstrucao, a.CodigoDaCamaraCentralizadora,
                    a.CodigoDoBancoFavorecido, a.CodigoDaAgenciaFavorecida, a.DigitoVerificadorDaAgenciaFavorecida, a.NumeroDaContaFavorecida,
                    a.DigitoVerificadorDaContaFavorecida, a.DigitoVerificadorDaAgenciaContaFavorecida, a.NomeDoFavorecido, a.NumeroDoDocumentoDoPagador,
                    a.DataDePagamento, a.TipoDeMoeda, a.QuantidadeDeMoeda, a.ValorDoPagamento, a.TipoDeTransferencia, a.CodigoDaFinalidade, a.AvisoAoFavorecido, a.InscricaoDoFavorecido);
                var b = t.SegmentoB;
                if (b == null)
                    continue;
                // Pix segment B: key type (15-17), payee document, transaction id (33-62),
                // message to the payee (63-127) and the key itself (128-226).
                yield return new Registro().N(1, 3, b.CodigoDoBanco).N(4, 4, b.CodigoDoLote).N(8, 1, 3).N(9, 5, b.NumeroDoRegistro).A(14, 1, "B")
                    .N(15, 3, b.TipoDeChave).N(18, 1, b.TipoDeInscricaoDoFavorecido).N(19, 14, b.InscricaoDoFavorecido).A(33, 30, b.UidTransacao, false)
                    .A(63, 65, b.InformacaoEntreUsuarios).A(128, 99, b.ChavePix, false).ToString();
            }
            yield return rodapeDeLote(lote.Rodape.CodigoDoBanco, lote.Rodape.CodigoDoLote, lote.Rodape.QuantidadeDeRegistros, lote.Rodape.ValorDosPagamentos);
        }

        private IEnumerable<string> loteDeTitulos(RemessaDePagamentosDTO.LoteDeTitulos lote)
        {
            var c = lote.Cabecalho;
            yield return cabecalhoDeLote(c.CodigoDoBanco, c.CodigoDoLote, c.TipoDeOperacao, c.TipoDePagamento, c.FormaDePagamento, c.VersaoDoLayout, c.TipoDeInscricaoDaEmpresa,
                c.InscricaoDaEmpresa, c.CodigoDoConvenio, c.CodigoDaAgencia, c.DigitoVerificadorDaAgencia, c.NumeroDaContaCorrente, c.DigitoVerificadorDaConta,
                c.DigitoVerificadorDaAgenciaConta, c.NomeDaEmpresa, c.FinalidadeDoLote, c.Historico, c.EnderecoDaEmpresa, c.NumeroDoLocal, c.ComplementoDoEndereco,
                c.NomeDaCidade, c.Cep, c.SiglaDoEstado);
            // The records are numbered in file order, so a J-52 takes the number after its slip's.
            var sequencia = 0;
            // sequencia restarts at zero in each batch: two slips with J-52 get numbers 1 to 4,
            // and without J-52 they get 1 and 2.
            foreach (var t in lote.TitulosEmCobranca)
            {
                // Only digits of the barcode are kept, so a typed line with dots or spaces shrinks
                // to its digits, and a value longer than 44 digits keeps its rightmost 44.
                // MinValue dates become 00000000.
                yield return new Registro().N(1, 3, t.CodigoDoBanco).N(4, 4, t.CodigoDoLote).N(8, 1, 3).N(9, 5, ++sequencia).A(14, 1, "J")
                    .N(15, 3, t.TipoDeMovimento).N(18, 44, t.CodigoDeBarras).A(62, 30, t.NomeDoFavorecido).D(92, t.DataDeVencimento).V(100, 15, t.ValorNominalDoTitulo)
                    .V(115, 15, t.ValorDosDescontos).V(130, 15, t.ValorDosAcrescimos).D(145, t.DataDePagamento).V(153, 15, t.ValorDoPagamento).N(168, 15, 0)
                    .A(183, 20, t.SeuNumero, false).A(216, 15, t.NossoNumero, false).ToString();
                // J-52 names payer, payee and final beneficiary; its movement columns stay blank,
                // which is how the reader tells it from a slip.
                if (!IsComSegmentoJ52)
                    continue;
                // The payer is the batch header's company. Inscription numbers take 15 digits
                // here, against 14 in segments A and B.
                yield return new Registro().N(1, 3, t.CodigoDoBanco).N(4, 4, t.CodigoDoLote).N(8, 1, 3).N(9, 5, ++sequencia).A(14, 1, "J").N(18, 2, 52)
                    .N(20, 1, c.TipoDeInscricaoDaEmpresa).N(21, 15, c.InscricaoDaEmpresa).A(36, 40, c.NomeDaEmpresa)
                    .N(76, 1, t.TipoDeInscricaoDoFavorecido).N(77, 15, t.InscricaoDoFavorecido).A(92, 40, t.NomeDoFavorecido)
                    .N(132, 1, t.TipoDeInscricaoDoBeneficiarioFinal).N(133, 15, t.InscricaoDoBeneficiarioFinal).A(148, 40, t.NomeDoBeneficiarioFinal).ToString();
            }
            // The record count is taken from the DTO as is; it is not derived from sequencia.
            yield return rodapeDeLote(lote.Rodape.CodigoDoBanco, lote.Rodape.CodigoDoLote, lote.Rodape.QuantidadeDeRegistros, lote.Rodape.ValorDosPagamentos);
        }

        /// <summary>
        /// Segment A of a credit: payee's bank, agency and account (24-43), name, the payer's
        /// document number, date, currency and amount; 218-219 carry the transfer type of a Pix.
        /// </summary>
        private string segmentoA(int banco, int lote, int registro, int movimento, int instrucao, int camara, int bancoFavorecido, int agencia, string dvAgencia,
            int conta, string dvConta, string dvAgenciaConta, string nome, string documento, DateTime data, string moeda, decimal quantidadeDeMoeda, decimal valor,
            string tipoDeTransferencia, int finalidade, int aviso, string inscricao)
        {
            // inscricao goes through N, so punctuation is dropped: 12.345.678/0001-90 becomes
            // 12345678000190. documento is written literally, keeping its case and accents.
            return new Registro().N(1, 3, banco).N(4, 4, lote).N(8, 1, 3).N(9, 5, registro).A(14, 1, "A").N(15, 1, movimento).N(16, 2, instrucao)
                .N(18, 3, camara).N(21, 3, bancoFavorecido).N(24, 5, agencia).A(29, 1, dvAgencia).N(30, 12, conta).A(42, 1, dvConta).A(43, 1, dvAgenciaConta)
                .A(44, 30, nome).A(74, 20, documento, false).D(94, data).A(102, 3, moeda).V(105, 15, quantidadeDeMoeda).V(120, 15, valor).N(155, 8, 0).N(163, 15, 0)
                .N(198, 6, 0).N(204, 14, inscricao).A(218, 2, tipoDeTransferencia).N(220, 5, finalidade).N(230, 1, aviso).ToString();
        }

        #endregion

        /// <summary> One 240-column record, filled field by field at 1-based positions. </summary>
        private class Registro
        {
            /// <summary>
            /// Starts as 240 blanks, so any column no field writes stays blank.
            /// </summary>
            private readonly char[] colunas = new string(' ', 240).ToCharArray();

            /// <summary>
            /// Overwrites from the 1-based position, and a later write to the same columns replaces
            /// an earlier one. A field running past column 240 makes CopyTo throw.
            /// </summary>
            private Registro Escreve(int posicao, string valor)
            {
                valor.CopyTo(0, colunas, posicao - 1, valor.Length);
                return this;
            }

            /// <summary> Digits only, zero-filled on the left and cut to the size from the left. </summary>
            public Registro N(int posicao, int tamanho, object valor)
            {
                // Non-digits, including a minus sign or a decimal point, are dropped, and null
                // becomes all zeros. A value is cut from the left, so N(4, 4, 12345) writes 2345.
                var digitos = new string((Convert.ToString(valor, CultureInfo.InvariantCulture) ?? "").Where(char.IsDigit).ToArray()).PadLeft(tamanho, '0');
                return Escreve(posicao, digitos.Substring(digitos.Length - tamanho));
            }

            /// <summary> An amount in cents. </summary>
            public Registro V(int posicao, int tamanho, decimal valor) => N(posicao, tamanho, decimal.Round(valor * 100M, 0));

            /// <summary>
            /// MinValue stands for no date and is written as eight zeros.
            /// </summary>
            public Registro D(int posicao, DateTime data) => data == DateTime.MinValue ? N(posicao, 8, 0) : N(posicao, 8, data.ToString("ddMMyyyy", CultureInfo.InvariantCulture));

            /// <summary> Text left-aligned and blank-filled; upper case without accents unless literal. </summary>
            public Registro A(int posicao, int tamanho, string valor, bool normaliza = true)
            {
                var texto = valor ?? string.Empty;
                // Decomposing and dropping non-spacing marks strips accents, so ação becomes ACAO.
                // Literal fields skip this and keep their case.
                if (normaliza)
                    texto = new string(texto.Normalize(NormalizationForm.FormD).Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark).ToArray())
                        .Normalize(NormalizationForm.FormC).ToUpperInvariant();
                // Line breaks become spaces in both modes, so no value can split a record across
                // lines.
                texto = texto.Replace('\r', ' ').Replace('\n', ' ');
                // Longer text is cut on the right and shorter text padded with spaces, so ABC in 5
                // columns gives ABC followed by two blanks.
                return Escreve(posicao, (texto.Length > tamanho ? texto.Substring(0, tamanho) : texto).PadRight(tamanho));
            }

            public override string ToString() => new string(colunas);
        }
    }
}
