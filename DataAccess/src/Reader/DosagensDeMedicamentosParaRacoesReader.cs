/*
 * Builds a medication-dosage report for one production date by filling a report object that the
 * reader holds, through two loading steps run in sequence.
 */
using System;
using DataTransfer.DTO;
using Domain.interfaces;
using DataAccess.Context;
using Domain.Racoes;

namespace DataAccess.Reader
{ 
    public partial class DosagensDeMedicamentosParaRacoesReader : BasicReader
    {
        private readonly IRepositorio repositorio = new Repositorio();
        private readonly DosagensDeMedicamentosParaRacaoDTO relatorio =
            new DosagensDeMedicamentosParaRacaoDTO();
        private DateTime dataDeProducao;

        public DosagensDeMedicamentosParaRacaoDTO ListaDosagens(DateTime dataDeProducao)
        {
            // The date is stored in a field before the loading calls so they read it from there;
            // the returned report is the same readonly instance on every call to this reader.
            this.dataDeProducao = dataDeProducao;
            carregaBateladas();
            carregaDosagens();
            return relatorio;
        }

    }
}
