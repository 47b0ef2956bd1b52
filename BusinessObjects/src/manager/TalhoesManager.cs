/*
 * Lists Talhao records, either all of them or those of one farm and agricultural year mapped into
 * a bindable DTO. It also deletes a Talhao by id, returning false with a reason in the out string
 * when the record is missing or the delete fails.
 */
using DataAccess.DAO;
using Domain.entity;
using DataTransfer.DTO;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;

namespace BusinessObjects.manager
{
    public class TalhoesManager
    {
        public List<Talhao> Lista()
        {
            return new TalhaoDAO().Lista();
        }

        public TalhoesDTO Lista(int idFazenda, int idAnoAgricola, int idUsuario)
        {
            TalhoesDTO dto = new TalhoesDTO();
            // Rows are ordered by Codigo before mapping, so the DTO list follows code order.
            List<Talhao> talhoes = new TalhaoDAO().Lista(idFazenda, idAnoAgricola).OrderBy(c => c.Codigo).ToList();
            dto.Talhoes = new BindingList<TalhoesDTO.TalhaoDTO>();
            foreach (Talhao talhao in talhoes)
            {
                TalhoesDTO.TalhaoDTO talhaoDTO = new TalhoesDTO.TalhaoDTO();
                talhaoDTO.IdTalhao = talhao.Id;
                talhaoDTO.Codigo = talhao.Codigo;
                talhaoDTO.Nome = talhao.Nome;
                talhaoDTO.AreaUtil = talhao.AreaUtil;
                talhaoDTO.TeorDeArgila = talhao.TeorDeArgila;
                dto.Talhoes.Add(talhaoDTO);
            }
            return dto;
        }

        public bool Exclui(int idTalhao, out string errorMessage)
        {
            errorMessage = string.Empty;
            var talhao = GenericDAO<Talhao>.Get(idTalhao);
            // A null result and an entity with Id 0 are both reported as not found; on success
            // errorMessage stays empty.
            if (talhao == null || talhao.Id == 0)
            {
                errorMessage = "Talhão não encontrada.";
                return false;
            }

            if (!GenericDAO<Talhao>.Delete(talhao))
            {
                errorMessage = "Erro ao excluir o talhão.";
                return false;
            }
            return true;
        }
    }
}
