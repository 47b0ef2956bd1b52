/*
 * Wraps a list of ClassificacaoDeProdutoDTO, and the list stays null until assigned.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class ClassificacoesDeProdutosDTO
    {
        public List<ClassificacaoDeProdutoDTO> Classificacoes { get; set; }
    }
}
