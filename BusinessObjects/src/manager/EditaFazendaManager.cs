/*
 * Loads and saves a farm's editable fields, where id 0 means a new farm. Salva copies the DTO onto
 * a new or stored farm and saves it. When an existing farm moves to another business unit, the
 * cost centres used by its crops (lavouras) are moved to that unit as well.
 */
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Repository;
using DataTransfer.DTO;
using System.Linq;

namespace BusinessObjects.manager
{
    public class EditaFazendaManager
    {
        public EditaFazendaDTO Consulta(int idFazenda)
        {
            var retorno = new EditaFazendaDTO();

            var fazenda = idFazenda == 0 ? new Domain.entity.Fazenda() : new FazendaDAO().Consulta(idFazenda);
            retorno.Fazenda = new EditaFazendaDTO.FazendaDTO();
            retorno.Fazenda.IdFazenda = fazenda.Id;
            retorno.Fazenda.IdEmpresa = fazenda.IdEmpresa;
            retorno.Fazenda.IdUnidade = fazenda.IdUnidadeDeNegocio;
            retorno.Fazenda.Nome = fazenda.Nome;
            retorno.Fazenda.InscricaoEstadual = fazenda.InscricaoEstadual;
            retorno.Fazenda.IsAtiva = fazenda.Ativa == 1;

            return retorno;
        }

        public EditaFazendaDTO.FazendaDTO Salva(EditaFazendaDTO.FazendaDTO fazendaDto)
        {
            var db = WorkingUnit.GetDb();
            var fazenda = fazendaDto.IdFazenda == 0 ? new Domain.entity.Fazenda() : new FazendaDAO().Consulta(fazendaDto.IdFazenda);
            // This is read before the DTO overwrites it, because the unit-change check below needs
            // the old value.
            int idUnidadeOriginal = fazenda.IdUnidadeDeNegocio;

            // New farms start active. For existing farms the DTO's IsAtiva is ignored and the
            // stored flag is kept; FazendasManager's Ativa and Desativa change it instead.
            fazenda.Ativa = fazendaDto.IdFazenda == 0 ? 1 : fazenda.Ativa;
            fazenda.IdEmpresa = fazendaDto.IdEmpresa;
            fazenda.IdUnidadeDeNegocio = fazendaDto.IdUnidade;
            fazenda.Nome = fazendaDto.Nome;
            fazenda.InscricaoEstadual = fazendaDto.InscricaoEstadual;
            new FazendaDAO().Salva(fazenda);

            if (fazendaDto.IdFazenda != 0 && idUnidadeOriginal != fazendaDto.IdUnidade)
            {
                // Cost centres are found through the farm's crops, with duplicate ids removed. A
                // farm with no crops updates nothing.
                var lavouras = new LavouraDAO().Lista(db).Where(c => c.IdFazenda == fazenda.Id).ToList();
                var idsCentros = lavouras.Select(c => c.IdCentroDeCusto).Distinct().ToList();
                var centros = new CentroDeCustoDAO().Lista();
                if (idsCentros.Count > 0)
                {
                    foreach (var centro in centros.Where(c => idsCentros.Contains(c.Id)))
                    {
                        centro.IdUnidade = fazenda.IdUnidadeDeNegocio;
                        var result = GenericDAO<Domain.entity.CentroDeCusto>.Save(centro);
                        // The first failed save ends the loop with this exception. By then the
                        // farm itself has already been saved.
                        if (result.HasErrors) throw new System.Exception("Erro ao atualizar unidades de negócio dos centros de custo da fazenda.");
                    }
                }
            }

            fazendaDto.IdFazenda = fazenda.Id;
            fazendaDto.IsAtiva = fazenda.Ativa == 1;
            return fazendaDto;
        }
    }
}
