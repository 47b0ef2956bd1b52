/*
 * Passes stock address (EnderecoDeEstoque) requests straight through to the data layer: listing
 * addresses, listing section and shelf names for a storage location, reading one item's address in
 * one location, and saving. Each call creates a fresh DAO.
 */
using DataAccess.DAO;
using Domain.entity;
using System.Collections.Generic;

namespace BusinessObjects.manager
{
    public class EnderecoDeEstoqueManager
    {
        public IEnumerable<EnderecoDeEstoque> Lista(int idLocalDeArmazenagem)
        {
            return new EnderecoDeEstoqueDAO().Lista(idLocalDeArmazenagem);
        }

        public IEnumerable<string> ListaSecoes(int idLocalDeArmazenagem)
        {
            return new EnderecoDeEstoqueDAO().ListaSecoes(idLocalDeArmazenagem);
        }

        public IEnumerable<string> ListaPrateleiras(int idLocalDeArmazenagem)
        {
            return new EnderecoDeEstoqueDAO().ListaPrateleiras(idLocalDeArmazenagem);
        }

        public EnderecoDeEstoque Consulta(int idItemDeEstoque, int idLocalDeArmazenagem)
        {
            return new EnderecoDeEstoqueDAO().Consulta(idItemDeEstoque, idLocalDeArmazenagem);
        }

        public EnderecoDeEstoque Salva(EnderecoDeEstoque enderecoDeEstoque)
        {
            return new EnderecoDeEstoqueDAO().Salva(enderecoDeEstoque);
        }

        public void Exclui(EnderecoDeEstoque grupo)
        {
            // Deletion goes through the generic DAO and uses the entity passed in.
            DAO<EnderecoDeEstoque>.Delete(grupo);
        }
    }
}
