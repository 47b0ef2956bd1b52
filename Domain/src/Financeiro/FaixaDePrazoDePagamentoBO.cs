/*
 * Models a payment-term band: a value ceiling plus an ordered list of installments, each with a
 * percentage and a day count. Installments join the band through AdicionaPrazo, which stamps them
 * with the band's Id and subscribes them to its PropertyChanged so later Id or Repositorio changes
 * reach them. Atualiza rebuilds the list from a DTO, reusing installments whose Id matches. Valida
 * checks the band and its installments together and reports the problems it finds in one
 * exception.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Domain.Financeiro
{
    public class FaixaDePrazoDePagamentoBO : BasicBO
    {
        public decimal ValorLimite { get; set; }

        public List<Prazo> Prazos { get; } = new List<Prazo>();

        /// <summary>
        /// Each call adds one more subscription, so adding the same installment twice appends it
        /// twice and runs its FaixaChanged twice per notice.
        /// </summary>
        public void AdicionaPrazo(Prazo prazo)
        {
            prazo.IdFaixa = this.Id;
            this.PropertyChanged += prazo.FaixaChanged;
            this.Prazos.Add(prazo);
        }

        public void AdicionaPrazos(IEnumerable<Prazo> prazos)
        {
            foreach (Prazo prazo in prazos)
            {
                this.AdicionaPrazo(prazo);
            }
        }

        public void Atualiza(FaixaDePrazoDePagamentoDTO faixaDTO)
        {
            this.TimeStamp = faixaDTO.TimeStamp;
            this.ValorLimite = faixaDTO.ValorLimite;
            // Only saved installments (Id not 0) can be reused, and ToDictionary throws if two
            // share an Id. The index is built before Clear, because Clear empties the list it
            // reads.
            Dictionary<int, Prazo> prazosDaFaixa = this.Prazos == null ? new Dictionary<int, Prazo>() : this.Prazos.Where(p => p.Id != 0).ToDictionary(p => p.Id);
            this.Prazos.Clear();
            foreach (FaixaDePrazoDePagamentoDTO.Prazo prazoDTO in faixaDTO.Prazos)
            {
                // An Id that is not in the current list, including 0, yields a fresh Prazo. The
                // list ends up in DTO order.
                Prazo prazo = prazosDaFaixa.ContainsKey(prazoDTO.Id) ? prazosDaFaixa[prazoDTO.Id] : new Prazo();
                prazo.Atualiza(prazoDTO);
                // Overwrites the IdFaixa copied from the DTO with this band's Id.
                this.AdicionaPrazo(prazo);
            }
        }

        public void Valida()
        {
            StringBuilder critica = new StringBuilder();
            if (ValorLimite <= 0)
                critica.AppendLine("Valor limite inválido ou não informado!");

            // With no installments, validation stops at once and throws with any message already
            // gathered, such as the limit one.
            if (!this.Prazos.Any())
            {
                critica.AppendLine("Nenhum prazo informado!");
                throw new Exception(critica.ToString());
            }

            foreach (Prazo prazo in Prazos)
            {
                try
                {
                    // Failures are collected per installment, so one bad installment does not hide
                    // the others.
                    prazo.Valida();
                }
                catch (Exception ex)
                {
                    critica.AppendLine(ex.Message);
                }
            }

            var percentage = this.Prazos.Sum(p => p.Percentagem);

            // The sum must be exactly 100: 33.33 + 33.33 + 33.34 passes, but 33.33 three times
            // does not.
            if (percentage != 100)
                critica.AppendLine("Soma das percentagens diferente de 100%");

            // Days must rise strictly in list order, and the first must be above 0. For example,
            // 30, 60, 90 passes, while 30, 60, 60 stops at the third and adds one message.
            int diasAnt = 0;
            foreach (Prazo prazo in this.Prazos)
            {

                if (prazo.DiasDePrazo <= diasAnt)
                {
                    critica.AppendLine("Dias de prazo incoerentes entre parcelas!");
                    break;
                }

                diasAnt = prazo.DiasDePrazo;
            }

            if (critica.Length > 0)
                throw new Exception(critica.ToString());
        }

        public class Prazo : BasicBO
        {
            public int IdFaixa { get; set; }
            public int NumeroDaParcela { get; set; }
            public decimal Percentagem { get; set; }
            public int DiasDePrazo { get; set; }

            public void Atualiza(FaixaDePrazoDePagamentoDTO.Prazo prazoDTO)
            {
                this.IdFaixa = prazoDTO.IdFaixa;
                this.DiasDePrazo = prazoDTO.DiasDePrazo;
                this.NumeroDaParcela = prazoDTO.NumeroDaParcela;
                this.Percentagem = prazoDTO.Percentagem;
            }

            /// <summary>
            /// Only zero counts as missing; negative values pass here.
            /// </summary>
            public void Valida()
            {
                StringBuilder critica = new StringBuilder();
                if (Percentagem == 0)
                    critica.AppendLine($"Percentagem da parcela {this.NumeroDaParcela} não informada!");
                if (DiasDePrazo == 0)
                    critica.AppendLine($"Dias de prazo da parcela {this.NumeroDaParcela} não informado!");
                if (critica.Length > 0)
                    throw new Exception(critica.ToString());
            }

            /// <summary>
            /// Keeps IdFaixa and repositorio in step with the band. For these two property names, a
            /// sender that is not a FaixaDePrazoDePagamentoBO makes the cast yield null and throws
            /// NullReferenceException.
            /// </summary>
            public void FaixaChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        this.IdFaixa = (sender as FaixaDePrazoDePagamentoBO).Id;
                        break;
                    case "Repositorio":
                        this.repositorio = (sender as FaixaDePrazoDePagamentoBO).Repositorio;
                        break;
                }//switch
            }
        }
    }
}
