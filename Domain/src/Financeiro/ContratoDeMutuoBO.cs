/*
 * Business objects for the financial module: a loan contract record, a pending cheque request, and
 * a cheque that moves between statuses. A ChequeAEmitirBO is filled from a ChequeAEmitirDTO, and
 * ChequeBO.Emite takes the payee and amount from that same DTO type. AlteraSituacao then governs
 * later status changes. ChequeBO also has two event handlers that copy Id, TimeStamp, sequence Id
 * and repository from other objects as they raise PropertyChanged.
 */
using DataTransfer.DTO;
using Domain.entity;
using Domain.interfaces;
using System;
using System.ComponentModel;

using Constants;
using System.Data.Linq;

namespace Domain.Financeiro
{
    public class ContratoDeMutuoBO : BasicBO
    {
        public bool Ativo { get; set; }

        public DateTime Data { get; set; }

        public int IdCedente { get; set; }

        public int IdFavorecido { get; set; }

        public int IdContaContabilCedente { get; set; }

        public int IdContaContabilFavorecido { get; set; }

        public bool PermitePagamentos { get; set; }

        /// <summary>
        /// Nullable, so a contract can have no payment account; nothing here ties its presence to
        /// PermitePagamentos.
        /// </summary>
        public int? IdContaCorrentePagamentos { get; set; }
    }

    public class ChequeAEmitirBO : BasicBO
    {
        public int IdContaCorrente { get; set; }

        public DateTime Data { get; set; }

        public int? IdClienteFornecedor { get; set; }

        public string NomeDoFavorecido { get; set; }

        public decimal Valor { get; set; }

        /// <summary>
        /// Overwrites every data field and TimeStamp from the DTO, but leaves Id untouched, so the
        /// object keeps its identity.
        /// </summary>
        public void Atualiza(ChequeAEmitirDTO chequeAEmitirDTO)
        {
            Data = chequeAEmitirDTO.Data;
            IdClienteFornecedor = chequeAEmitirDTO.IdClienteFornecedor;
            IdContaCorrente = chequeAEmitirDTO.IdContaCorrente;
            NomeDoFavorecido = chequeAEmitirDTO.NomeDoFavorecido;
            Valor = chequeAEmitirDTO.Valor;
            TimeStamp = chequeAEmitirDTO.TimeStamp;
        }
    }

    public class ChequeBO : BasicBO
    {
        public override int Id { get; set; }

        public override byte[] TimeStamp { get; set; }

        public int IdSequencia { get; set; }

        public int IdContaCorrente { get; set; }

        public int Numero { get; set; }

        public string Situacao { get; set; }

        public int? IdClienteFornecedor { get; set; }

        public string NomeDoFavorecido { get; set; }

        public DateTime? DataDeEmissao { get; set; }

        public decimal? Valor { get; set; }

        /// <summary>
        /// Status checks are exact, case-sensitive string comparisons. Only "Emitido" and
        /// "Cancelado" block issuing; IdContaCorrente and TimeStamp are not taken from the DTO.
        /// </summary>
        public void Emite(ChequeAEmitirDTO chequeAEmitir, DateTime dataDeEmissao) 
        {
            if (Situacao == "Emitido")
                throw new Exception(string.Format("O cheque {0} já foi emitido!", Numero));
            if (Situacao == "Cancelado")
                throw new Exception(string.Format("O cheque {0} está cancelado!", Numero));

            DataDeEmissao = dataDeEmissao;
            IdClienteFornecedor = chequeAEmitir.IdClienteFornecedor;
            NomeDoFavorecido = chequeAEmitir.NomeDoFavorecido;
            Situacao = "Emitido";
            Valor = chequeAEmitir.Valor;
        }

        /// <summary>
        /// Validates the requested status against the current one, then overwrites Situacao and
        /// TimeStamp. A current status not listed here, such as "Emitido", accepts any target. For
        /// example, a "Devolvido" cheque may become "Cancelado" but not "Sustado".
        /// </summary>
        public void AlteraSituacao(AlteracaoDeSituacaoDeChequeDTO alteracaoDeSituacao) 
        {
            switch (Situacao)
            {
                case "Não emitido":
                    if (alteracaoDeSituacao.Situacao == "Devolvido" ||
                        alteracaoDeSituacao.Situacao == "Sustado")
                        throw new Exception("Operação incompatível com cheques ainda não emitidos!");
                    break;

                case "Cancelado":
                    if (alteracaoDeSituacao.Situacao == "Cancelado")
                        throw new Exception("Cheque já cancelado!");
                    if (alteracaoDeSituacao.Situacao == "Devolvido" ||
                        alteracaoDeSituacao.Situacao == "Sustado")
                        throw new Exception("Operação incompatível com cheques cancelados!");
                    break;

                case "Devolvido":
                    if (alteracaoDeSituacao.Situacao == "Devolvido")
                        throw new Exception("Cheque já devolvido!");
                    if (alteracaoDeSituacao.Situacao == "Sustado")
                        throw new Exception("Operação incompatível com cheques devolvidos!");
                    break;

                case "Sustado":
                    if (alteracaoDeSituacao.Situacao == "Sustado")
                        throw new Exception("O cheque já foi sustado!");
                    break;
            }

            Situacao = alteracaoDeSituacao.Situacao;
            TimeStamp = alteracaoDeSituacao.TimeStamp;
        }

        /// <summary>
        /// PropertyChanged handler that mirrors Id or TimeStamp from the sending entity; other
        /// property names are ignored. A sender that is not a BasicEntity makes the cast null and
        /// the read fails.
        /// </summary>
        public void EntityChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName) 
            {
                case "Id":
                    Id = (sender as BasicEntity).Id;
                    break;

                case "TimeStamp":
                    TimeStamp = (sender as BasicEntity).TimeStamp;
                    break;
            }
        }

        public void SequenciaChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // Reads the values by reflection, so any sender exposing Id and
                        // Repositorio works. Any failure, such as a missing property or wrong
                        // type, is caught, and the field keeps its old value.
                        IdSequencia = (int)sender.GetType().GetProperty("Id").GetValue(sender, null);
                        break;

                    case "Repositorio":
                        Repositorio = (IRepositorio)sender.GetType().GetProperty("Repositorio").GetValue(sender, null);
                        break;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
