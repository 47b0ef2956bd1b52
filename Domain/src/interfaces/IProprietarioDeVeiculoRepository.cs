/*
 * Declares access to ProprietarioDeVeiculoBO: single lookup and save, while deletion takes a
 * sequence of owner ids so several go in one call.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IProprietarioDeVeiculoRepository
    {
        ProprietarioDeVeiculoBO ConsultaProprietario(int idProprietario);
        void ExcluiProprietarios(IEnumerable<int> idsProprietarios);
        void SalvaProprietario(ProprietarioDeVeiculoBO proprietario);
    }
}
