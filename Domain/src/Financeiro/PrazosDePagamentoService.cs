/*
 * Turns either a purchase value or a payment-form text into a list of installments, each with days
 * and a percentage. The value path picks a band from the repository's payment-term bands, which
 * are loaded once and kept for the life of the service. The text path builds installments from the
 * positive numbers in the text and splits 100% evenly among them. Both paths can return null,
 * which callers must handle.
 */
using Domain.service;
using DataTransfer.DTO;
using Domain.Financeiro;
using Infra;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Financeiro
{
    public class PrazosDePagamentoService : BasicService
    {
        List<FaixaDePrazoDePagamentoBO> faixasDePrazos;

        List<FaixaDePrazoDePagamentoBO> FaixasDePrazos
        {
            get
            {
                // A null result from Lista is not cached, so the next read queries again.
                if (faixasDePrazos != null)
                    return faixasDePrazos;

                faixasDePrazos = repositorio.FaixasDePrazosDePagamento.Lista();
                return faixasDePrazos;
            }
        }

        public PrazosDePagamentoService(Domain.interfaces.IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public List<PrazoDePagamentoDTO> CalculaPrazos(decimal valorAPagar)
        {
            // Chooses the tightest band covering the value. With limits 1000 and 5000, a value of
            // 1200 gets the 5000 band and 6000 gets none.
            var faixa = FaixasDePrazos.Where(f => f.ValorLimite >= valorAPagar)
                                      .OrderBy(f => f.ValorLimite)
                                      .FirstOrDefault();

            List<PrazoDePagamentoDTO> prazos = null;
            if (faixa != null)
            {
                prazos = new List<PrazoDePagamentoDTO>();
                foreach (var prazo in faixa.Prazos)
                {
                    PrazoDePagamentoDTO p = new PrazoDePagamentoDTO
                    {
                        Dias = prazo.DiasDePrazo,
                        Percentagem = prazo.Percentagem
                    };
                    prazos.Add(p);
                }
            }
            return prazos;
        }

        public List<PrazoDePagamentoDTO> CalculaPrazos(string formaDePagamento)
        {
            if (formaDePagamento == "Padrão")
                return null;

            if (formaDePagamento == "A Vista")
                return new List<PrazoDePagamentoDTO>() { new PrazoDePagamentoDTO { Dias = 0, Percentagem = 100 } };

            var diasParcela = formaDePagamento.ToIntList().Where(d => d > 0).AsEnumerable();

            if (!diasParcela.Any())
                return null;

            // Rounds to cents and puts the remainder on the first installment. Three parts give
            // 33.33 each for a sum of 99.99, so the first becomes 33.34.
            decimal percentagemParcela = decimal.Round(100m / diasParcela.Count(), 2);
            List<PrazoDePagamentoDTO> prazos = new List<PrazoDePagamentoDTO>();
            foreach (int dias in diasParcela)
            {
                PrazoDePagamentoDTO p = new PrazoDePagamentoDTO
                {
                    Dias = dias,
                    Percentagem = percentagemParcela
                };
                prazos.Add(p);
            }

            var soma = prazos.Sum(p => p.Percentagem);

            if (soma != 100)
            {
                decimal diff = 100 - soma;
                prazos.First().Percentagem += diff;
            }

            return prazos;
        }
    }
}
