/*
 * Builds the data for copying a farm's plots (talhões) from one agricultural year to another, and
 * performs the copy. Consulta loads the farm, the area-unit parameter, every agricultural year and
 * the farm's plots. It puts the same entries into both the origin and destination lists and adds
 * one Total row per year. Salva clones each destination plot marked Added from the stored plot
 * with the same id and inserts all the clones in one submit.
 */
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Reader;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;
using Infra.Type;
using System.Linq;

namespace BusinessObjects.manager
{
    public class CopiaDeTalhoesManager
    {
        public CopiaDeTalhoesDTO Consulta(int idFazenda)
        {
            var retorno = new CopiaDeTalhoesDTO();

            var fazenda = new FazendaDAO().Consulta(idFazenda);
            retorno.IdFazenda = fazenda.Id;
            retorno.NomeDaFazenda = fazenda.Nome;
            retorno.UnidadeDeArea = new ParametroDeSistemaRepository().ValorDeParametro("UNIDADE_DE_AREA");

            // Each year DTO object goes into both lists, so the two lists share the same instances
            // and a change to one entry shows in both.
            retorno.AnosDeOrigem = new System.Collections.Generic.List<CopiaDeTalhoesDTO.AnoAgricolaDTO>();
            retorno.AnosDeDestino = new System.Collections.Generic.List<CopiaDeTalhoesDTO.AnoAgricolaDTO>();
            foreach (var ano in new AnoAgricolaReader().ListaAnos().OrderBy(c => c.AnoFormatado))
            {
                var anoAgricola = new CopiaDeTalhoesDTO.AnoAgricolaDTO();
                anoAgricola.IdAnoAgricola = ano.Id;
                anoAgricola.Nome = ano.AnoFormatado;
                retorno.AnosDeOrigem.Add(anoAgricola);
                retorno.AnosDeDestino.Add(anoAgricola);
            }

            retorno.TalhoesDeOrigem = new System.Collections.Generic.List<CopiaDeTalhoesDTO.TalhaoDTO>();
            retorno.TalhoesDeDestino = new System.Collections.Generic.List<CopiaDeTalhoesDTO.TalhaoDTO>();
            foreach (var talhao in new TalhaoDAO().ListaTalhoesDaFazenda(idFazenda).OrderBy(c => c.Nome))
            {
                var talhaoDto = new CopiaDeTalhoesDTO.TalhaoDTO();
                talhaoDto.IdAnoAgricola = talhao.IdAnoAgricola;
                talhaoDto.IdTalhao = talhao.Id;
                talhaoDto.CodigoDoTalhao = talhao.Codigo;
                talhaoDto.NomeDoTalhao = talhao.Nome;
                talhaoDto.AreaUtil = talhao.AreaUtil;
                retorno.TalhoesDeOrigem.Add(talhaoDto);
                retorno.TalhoesDeDestino.Add(talhaoDto);
            }
            // Totals come after all plots, one per distinct year id in ascending order. Example:
            // year 7 with plots of area 10 and 15 gets a Total row of 25, and a year with no plots
            // gets 0.
            foreach (var idAnoAgricola in retorno.AnosDeOrigem.Select(c => c.IdAnoAgricola).Distinct().OrderBy(c => c))
            {
                var talhaoDto = new CopiaDeTalhoesDTO.TalhaoDTO();
                talhaoDto.IdAnoAgricola = idAnoAgricola;
                talhaoDto.CodigoDoTalhao = string.Empty;
                talhaoDto.NomeDoTalhao = "Total";
                talhaoDto.AreaUtil = retorno.TalhoesDeOrigem.Where(c => c.IdAnoAgricola == idAnoAgricola).Sum(c => c.AreaUtil);
                retorno.TalhoesDeOrigem.Add(talhaoDto);
                retorno.TalhoesDeDestino.Add(talhaoDto);
            }

            return retorno;
        }

        public System.Collections.Generic.List<Talhao> Salva(CopiaDeTalhoesDTO formulario)
        {
            var db = WorkingUnit.GetDb();
            var retorno = new System.Collections.Generic.List<Talhao>();

            var samples = new TalhaoDAO().ListaTalhoesDaFazenda(formulario.IdFazenda).ToList();
            foreach (var talhaoDto in formulario.TalhoesDeDestino.Where(c => c.Status == State.Added))
            {
                var sample = samples.FirstOrDefault(c => c.Id == talhaoDto.IdTalhao);
                // The clone gets Id 0 and no TimeStamp, so it is inserted as a new row. Only its
                // year changes, to IdAnoDeDestino.
                var talhao = sample.Clone();
                talhao.Id = 0;
                talhao.TimeStamp = null;

                talhao.IdAnoAgricola = formulario.IdAnoDeDestino;
                retorno.Add(talhao);
                db.GetTable<Talhao>().InsertOnSubmit(talhao);
            }
            // One SubmitChanges writes every queued insert. With no row marked Added, the returned
            // list is empty.
            db.SubmitChanges();

            return retorno;
        }
    }
}
