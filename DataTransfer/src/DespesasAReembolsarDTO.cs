/*
 * Lists expenses to be reimbursed, reusing the nested Lancamento type of
 * DespesasAReembolsarPorFaturaDTO; the list is null until set.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class DespesasAReembolsarDTO
    {
        public List<DespesasAReembolsarPorFaturaDTO.Lancamento> Lancamentos { get; set; }
    }
}
