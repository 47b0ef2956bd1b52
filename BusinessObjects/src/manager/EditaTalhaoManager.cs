/*
 * Static helpers for the plot edit form. GetTalhao reads a plot into a DTO along with the area
 * unit. Save writes the DTO back after uniqueness checks and reports the outcome through isSuccess
 * and errorMessage instead of throwing.
 */
using DataAccess.DAO;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;

namespace BusinessObjects.manager
{
    public class EditaTalhaoManager
    {
        public static EditaTalhaoDTO GetTalhao(int idTalhao, int idFazenda, int idAnoAgricola)
        {
            EditaTalhaoDTO dto = new EditaTalhaoDTO();
            dto.UnidadeDeArea = new ParametroDeSistemaRepository().ValorDeParametro("UNIDADE_DE_AREA");

            var talhao = GenericDAO<Talhao>.Get(idTalhao);
            dto.Talhao = new EditaTalhaoDTO.TalhaoDTO();
            dto.Talhao.IdTalhao = talhao.Id;
            // The farm and the year come from the caller's arguments, not from the stored plot.
            dto.Talhao.IdFazenda = idFazenda;
            dto.Talhao.IdAnoAgricola = idAnoAgricola;
            dto.Talhao.Codigo = talhao.Codigo;
            dto.Talhao.Nome = talhao.Nome;
            dto.Talhao.AreaUtil = talhao.AreaUtil;
            dto.Talhao.TeorDeArgila = talhao.TeorDeArgila;

            return dto;
        }

        public static EditaTalhaoDTO.TalhaoDTO Save(EditaTalhaoDTO.TalhaoDTO talhaoDto, out bool isSuccess, out string errorMessage)
        {
            isSuccess = false;
            errorMessage = string.Empty;

            Talhao talhao = GenericDAO<Talhao>.Get(talhaoDto.IdTalhao);
            talhao.IdFazenda = talhaoDto.IdFazenda;
            talhao.IdAnoAgricola = talhaoDto.IdAnoAgricola;
            talhao.Codigo = talhaoDto.Codigo;
            talhao.Nome = talhaoDto.Nome;
            talhao.AreaUtil = talhaoDto.AreaUtil;
            talhao.TeorDeArgila = talhaoDto.TeorDeArgila;

            // The code check runs before the name check, so a DTO that clashes on both gets only
            // the code message. Each failure returns the DTO unchanged, with isSuccess false and
            // no save made.
            if (!new TalhaoDAO().IsUniqueCodigo(talhao))
            {
                errorMessage = "Já existe um talhão com o mesmo código.";
                return talhaoDto;
            }
            if (!new TalhaoDAO().IsUniqueNome(talhao))
            {
                errorMessage = "Já existe um talhão com o mesmo nome.";
                return talhaoDto;
            }

            var actionResult = GenericDAO<Talhao>.Save(talhao);
            if (actionResult.HasErrors)
            {
                errorMessage = "Erro ao salvar o registro de talhão.";
                return talhaoDto;
            }

            isSuccess = true;
            // isSuccess becomes true only here. The DTO then receives the plot's Id as it stands
            // after the save.
            talhaoDto.IdTalhao = talhao.Id;
            return talhaoDto;
        }
    }
}
