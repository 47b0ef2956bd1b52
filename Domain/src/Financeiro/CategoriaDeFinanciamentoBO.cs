/*
 * Holds a financing category's name as a business object. It raises a change notification only
 * when the name really changes, and Atualiza copies the name and timestamp from a transfer object.
 */
using DataTransfer.DTO;
using Domain.interfaces;
using System;

namespace Domain.Financeiro
{
    public class CategoriaDeFinanciamentoBO : BasicBO
    {
        string nome;

        public string Nome
        {
            get => nome; set
            {
                if (string.Equals(nome, value, StringComparison.Ordinal)) return;
                nome = value;
                Notify(PropertyNames.Nome);
            }
        }

        public void Atualiza(CategoriaDeFinanciamentoDTO categoriaDTO)
        {
            this.Nome = categoriaDTO.Nome;
            this.TimeStamp = categoriaDTO.TimeStamp;
        }

        public CategoriaDeFinanciamentoBO()
        {

        }
    }
}
