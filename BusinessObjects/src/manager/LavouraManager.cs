/*
 * Manages crops (lavouras): listing, deleting a crop together with its cost center, reading and
 * saving area and productivity unit preferences held as system parameters, and checking that the
 * crops of a plot in a season fit its usable area. Preferences are read with fallbacks to the
 * first offered unit and written in a single submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Context;
using DataAccess.DAO;
using DataAccess.Repository;
using DataTransfer.DTO;
using Domain.entity;
using Infra.TypeExtension;

namespace BusinessObjects.manager
{
    public class LavouraManager
    {
        public List<Lavoura> Lista()
        {
            var db = WorkingUnit.GetDb();
            return new LavouraDAO().Lista(db);
        }

        public void Exclui(int idLavoura)
        {
            try
            {
                var db = WorkingUnit.GetDb();
                var lavoura = new LavouraDAO().Consulta(db, idLavoura);
                // Covers both a missing record and an empty one with id 0.
                if (lavoura == null || lavoura.Id == 0)
                    throw new Exception("Lavoura não cadastrada!");

                // The crop is deleted before its cost center; if the cost center delete returns
                // false, the exception below reports the failure.
                BasicDAO<Lavoura>.Delete(db, lavoura);
                var centroDeCusto = new CentroDeCustoDAO().Consulta(lavoura.IdCentroDeCusto);

                if (!GenericDAO<CentroDeCusto>.Delete(db, centroDeCusto))
                    throw new Exception("Falha ao excluir o centro de custo!");
            }
            catch (Exception e)
            {
                // Any error whose message contains "_FK", in any case, is reported as the crop
                // having history. Every other error, including "Lavoura não cadastrada!", is
                // rethrown unchanged by throw, keeping its stack trace.
                if (e.Message.ToUpper().Contains("_FK"))
                    throw new Exception("Lavoura possui histórico. Exclusão não permitida!");
                throw;
            }
        }

        public PreferenciasDeLavourasDTO ConsultaPreferencias()
        {
            var dto = new PreferenciasDeLavourasDTO();
            dto.Preferencia = new PreferenciasDeLavourasDTO.PreferenciaDTO();

            dto.Areas = new List<String>();
            dto.Areas.Add("ha");
            dto.Areas.Add("alq");

            dto.Produtividade = new List<String>();
            dto.Produtividade.Add("kg");
            dto.Produtividade.Add("sc");

            var areaDefaultDB = new ParametroDeSistemaRepository().ValorDeParametro("UNIDADE_DE_AREA");
            // When the parameter is null or empty the first offered unit is used: "ha" for area,
            // "kg" for productivity below.
            dto.Preferencia.Area = String.IsNullOrEmpty(areaDefaultDB) ? dto.Areas.FirstOrDefault() : areaDefaultDB;

            var produtividadeDefaultDB = new ParametroDeSistemaRepository().ValorDeParametro("UNIDADE_DE_PRODUCAO");
            dto.Preferencia.Produtividade = String.IsNullOrEmpty(produtividadeDefaultDB) ? dto.Produtividade.FirstOrDefault() : produtividadeDefaultDB;

            var coeficientedeAjusteDefaultDB = new ParametroDeSistemaRepository().ValorDeParametroAsDecimal("COEFICIENTE_DE_AJUSTE");
            // The stored coefficient is passed through Truncate(2) before being shown.
            dto.Preferencia.CoeficienteDeAjuste = coeficientedeAjusteDefaultDB.Truncate(2);

            return dto;
        }

        public void SalvaPreferencias(PreferenciasDeLavourasDTO.PreferenciaDTO preferencia)
        {
            var repositorio = new Repositorio();

            repositorio.ParametrosDeSistema.AtualizaParametro("UNIDADE_DE_AREA", preferencia.Area);
            repositorio.ParametrosDeSistema.AtualizaParametro("UNIDADE_DE_PRODUCAO", preferencia.Produtividade);
            repositorio.ParametrosDeSistema.AtualizaParametro("COEFICIENTE_DE_AJUSTE", preferencia.CoeficienteDeAjuste);
            // All three parameter updates are sent together in this single SubmitChanges.
            repositorio.SubmitChanges();
        }

        public bool IsAreaValida(EditaLavouraDTO.LavouraDTO lavouraDTO)
        {
            var db = WorkingUnit.GetDb();
            var lavouraDAO = new LavouraDAO();
            // Loads all crops and filters in memory. The crop being edited is excluded by
            // IdLavoura so its old area is not counted twice.
            var lavourasNaAreaNaSafra =
                lavouraDAO.Lista(db).Where(c => c.IdTalhao == lavouraDTO.IdTalhao && c.Safra == lavouraDTO.Safra && c.Id != lavouraDTO.IdLavoura).ToList();

            var soma = lavourasNaAreaNaSafra.Sum(c => c.Area) + lavouraDTO.Area;

            var talhao = GenericDAO<Talhao>.Get(lavouraDTO.IdTalhao);

            // Valid when the total does not exceed the plot's usable area. Example: AreaUtil 100,
            // other crops 60; a new area of 40 gives 100 and passes, while 41 gives 101 and fails.
            return soma <= talhao.AreaUtil;
        }
    }
}
