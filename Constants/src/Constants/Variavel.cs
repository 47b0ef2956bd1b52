/*
 * Pairs a token Nome with its Descricao, which is derived from Nome when only one argument is
 * given.
 */
using System;

namespace Constants.Constants
{
    public class Variavel
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }

        public Variavel()
        {
        }
        public Variavel(string nome)
        {
            this.Nome = nome;
            // Removes every bracket: "[Valor Total]" gives "Valor Total". A null nome throws here.
            this.Descricao = nome.Replace("[", "").Replace("]", "");
        }
        public Variavel(string nome, string descricao)
        {
            this.Nome = nome;
            this.Descricao = descricao;
        }
    }
}
