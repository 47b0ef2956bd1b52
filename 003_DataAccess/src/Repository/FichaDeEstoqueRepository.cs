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

        public void SalvaFichas(IEnumerable<FichaDeEstoqueBO> fichas)
        {
            throw new NotImplementedException();
        }
    }
}
