/*
 * Keeps the feed-ingredient weighing tolerances as one JSON-serialized list of classes in a single
 * system parameter, read and written through ParametroDeSistemaRepository. Consulta deserializes
 * the stored text. Salva serializes the whole list and overwrites it.
 */
using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The weighing tolerances of the feed ingredient classes, kept together, as JSON, in the
    /// system parameter TOLERANCIAS_PESAGEM_INGREDIENTES_PARA_RACOES.
    /// </summary>
    public class ToleranciasPesagemIngredientesParaRacoesRepository : RepositoryBase, IToleranciasPesagemIngredientesParaRacoesRepository
    {
        private const string Parametro = "TOLERANCIAS_PESAGEM_INGREDIENTES_PARA_RACOES";

        /// <summary>
        /// Null when the tolerances were never saved.
        /// </summary>
        public ToleranciasPesagemIngredientesParaRacoesBO Consulta()
        {
            var parametro = new ParametroDeSistemaRepository().ConsultaParametroSemUsarCache(Parametro);
            if (parametro == null || string.IsNullOrWhiteSpace(parametro.Valor)) return null;

            return new ToleranciasPesagemIngredientesParaRacoesBO
            {
                Classes = JsonConvert.DeserializeObject<List<ToleranciasPesagemIngredientesParaRacoesBO.ClasseBO>>(parametro.Valor) ?? new List<ToleranciasPesagemIngredientesParaRacoesBO.ClasseBO>()
            };
        }

        public void Salva(ToleranciasPesagemIngredientesParaRacoesBO tolerancias)
        {
            // A null Classes is saved as an empty JSON array. Consulta then returns a BO with no
            // classes rather than null.
            new ParametroDeSistemaRepository().AtualizaParametro(Parametro, JsonConvert.SerializeObject(tolerancias.Classes ?? new List<ToleranciasPesagemIngredientesParaRacoesBO.ClasseBO>()));
        }
    }
}
