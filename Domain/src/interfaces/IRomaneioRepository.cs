/*
 * Declares access to RomaneioBO: delete by id, list by a sequence of ids, and a list matched
 * against a DocumentosDeRomaneioDTO.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Graos;

namespace Domain.interfaces
{
    public interface IRomaneioRepository
    {
        void ExcluiRomaneio(int idRomaneio);
        List<RomaneioBO> Lista(IEnumerable<int> idsRomaneios);
        List<RomaneioBO> ListaRomaneiosCoincidentes(DocumentosDeRomaneioDTO romaneio);
    }
}
