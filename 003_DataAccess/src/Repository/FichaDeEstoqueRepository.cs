using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FichaDeEstoqueRepository : RepositoryBase, IFichaDeEstoqueRepository
    {
        public FichaDeEstoqueBO ConsultaFicha(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime dataDeReferencia)
        {
            throw new NotImplementedException();
        }

        public List<FichaDeEstoqueBO> ListaFichas(IEnumerable<FichaDeEstoqueBO.Chave> chaves, DateTime primeiraData)
        {
            throw new NotImplementedException();
        }

        public List<FichaDeEstoqueBO> ListaFichas(int idLocalDeArmazenagem, IEnumerable<int> idsDosItens, DateTime dataDeReferencia)
        {
            throw new NotImplementedException();
        }

        public List<FichaDeEstoqueBO> ListaFichas(string chavesTransacao, DateTime dataDeReferencia)
        {
            throw new NotImplementedException();
        }

        public List<FichaDeEstoqueBO> ListaFichas(IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime dataDeReferencia)
        {
            throw new NotImplementedException();
        }

        public void SalvaFicha(FichaDeEstoqueBO ficha)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes the recalculated values of the card's lines to their stock movements: an exit
        /// takes ValorSaida, an entry ValorEntrada, and both the line's average cost.
        /// </summary>
        public void SalvaFicha(Domain.dto.FichaDeEstoqueDTO ficha)
        {
            var table = Db.GetTable<Domain.entity.MovimentoDeEstoque>();
            foreach (var detalhe in ficha.Detalhes.Where(d => d.Movimento != null))
            {
                var movimento = detalhe.Movimento;
                if (movimento.Id != 0 && table.GetOriginalEntityState(movimento) == null) table.Attach(movimento);
                movimento.Valor = (movimento.Natureza == "SAIDA" ? detalhe.ValorSaida : detalhe.ValorEntrada).GetValueOrDefault();
                movimento.CustoMedio = detalhe.CustoMedio.GetValueOrDefault();
            }
            Db.SubmitChanges();
        }

        public void SalvaFichas(IEnumerable<FichaDeEstoqueBO> fichas)
        {
            throw new NotImplementedException();
        }
    }
}
