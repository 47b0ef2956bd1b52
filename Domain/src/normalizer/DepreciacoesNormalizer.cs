/*
 * Moves the descriptive fields repeated on every depreciation item into shared lookup lists on the
 * DTO, and copies them back. Normalize walks Itens once, keeps the first entry it meets for each
 * id in five dictionaries and publishes their values as lists. Denormalize turns those lists back
 * into dictionaries keyed by Id and rewrites every item's names, account codes and classifications
 * from them. The two accounts an item refers to share one dictionary and one list, so an account
 * used in both roles is listed once.
 */
using Constants.VO;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace Domain.normalizer {

    public static class DepreciacoesNormalizer {

        /// <summary>
        /// Only fills the five lists, and the item fields stay as they were. When an item's
        /// optional id has no value, nothing is added to that dictionary. Example: items with
        /// IdEmpresa 5, 5 and 7 give two Empresas entries, and the name for 5 comes from the first
        /// of those two items, whatever the second holds.
        /// </summary>
        public static void Normalize(this DepreciacoesDTO depreciacoes) {

            var empresas = new Dictionary<int, GenericoVO>();
            var categorias = new Dictionary<int, GenericoVO>();
            var unidadesDeNegocio = new Dictionary<int, GenericoVO>();
            // Holds both the asset and the depreciation accounts, keyed by account id, so
            // whichever role meets an id first supplies its code, classification and name.
            var contasContabeis = new Dictionary<int, ContaContabilVO>();
            var centrosDeCustos = new Dictionary<int, GenericoVO>();

            foreach (var depreciacao in depreciacoes.Itens) {

                if (!empresas.ContainsKey(depreciacao.IdEmpresa))
                    empresas.Add(depreciacao.IdEmpresa, new GenericoVO(depreciacao.IdEmpresa, depreciacao.NomeDaEmpresa));

                if (!categorias.ContainsKey(depreciacao.IdCategoria))
                    categorias.Add(depreciacao.IdCategoria, new GenericoVO(depreciacao.IdCategoria, depreciacao.NomeDaCategoria));

                if ((depreciacao.IdUnidadeDeNegocio.HasValue) && (!unidadesDeNegocio.ContainsKey(depreciacao.IdUnidadeDeNegocio.Value)))
                    unidadesDeNegocio.Add(depreciacao.IdUnidadeDeNegocio.Value, new GenericoVO(depreciacao.IdUnidadeDeNegocio.Value, depreciacao.NomeDaUnidadeDeNegocio));

                if (!contasContabeis.ContainsKey(depreciacao.IdContaContabilImobilizado))
                    contasContabeis.Add(depreciacao.IdContaContabilImobilizado, new ContaContabilVO(depreciacao.IdContaContabilImobilizado, depreciacao.CodigoReduzidoDaContaContabilImobilizado, depreciacao.ClassificacaoDaContaContabilImobilizado, depreciacao.NomeDaContaContabilImobilizado));

                // When IdContaContabilDepreciacao has a value,
                // CodigoReduzidoDaContaContabilDepreciacao must have one too, because .Value on an
                // empty nullable throws InvalidOperationException.
                if ((depreciacao.IdContaContabilDepreciacao.HasValue) && (!contasContabeis.ContainsKey(depreciacao.IdContaContabilDepreciacao.Value)))
                    contasContabeis.Add(depreciacao.IdContaContabilDepreciacao.Value, new ContaContabilVO(depreciacao.IdContaContabilDepreciacao.Value, depreciacao.CodigoReduzidoDaContaContabilDepreciacao.Value, depreciacao.ClassificacaoDaContaContabilDepreciacao, depreciacao.NomeDaContaContabilDepreciacao));

                if ((depreciacao.IdCentroDeCustoDepreciacao.HasValue) && (!centrosDeCustos.ContainsKey(depreciacao.IdCentroDeCustoDepreciacao.Value)))
                    centrosDeCustos.Add(depreciacao.IdCentroDeCustoDepreciacao.Value, new GenericoVO(depreciacao.IdCentroDeCustoDepreciacao.Value, depreciacao.NomeDoCentroDeCustoDepreciacao));
            }

            depreciacoes.Empresas = empresas.Values.ToList();
            depreciacoes.Categorias = categorias.Values.ToList();
            depreciacoes.UnidadesDeNegocio = unidadesDeNegocio.Values.ToList();
            depreciacoes.ContasContabeis = contasContabeis.Values.ToList();
            depreciacoes.CentrosDeCustos = centrosDeCustos.Values.ToList();
        }

        /// <summary>
        /// Needs all five lists non-null with no repeated Id, since ToDictionary throws on a null
        /// source or a duplicate key; Normalize's output meets both. Every listed field on every
        /// item is overwritten. An id missing from its list, or an optional id without a value,
        /// leaves null for text and 0 for the account codes, so values set on items beforehand are
        /// lost.
        /// </summary>
        public static void Denormalize(this DepreciacoesDTO depreciacoes) {

            var empresas = depreciacoes.Empresas.ToDictionary(e => e.Id);
            var categorias = depreciacoes.Categorias.ToDictionary(e => e.Id);
            var unidadesDeNegocio = depreciacoes.UnidadesDeNegocio.ToDictionary(e => e.Id);
            var contasContabeis = depreciacoes.ContasContabeis.ToDictionary(e => e.Id);
            var centrosDeCustos = depreciacoes.CentrosDeCustos.ToDictionary(e => e.Id);

            foreach (var depreciacao in depreciacoes.Itens) {
                depreciacao.NomeDaEmpresa = empresas.ContainsKey(depreciacao.IdEmpresa) ? empresas[depreciacao.IdEmpresa].Nome : null;
                depreciacao.NomeDaCategoria = categorias.ContainsKey(depreciacao.IdCategoria) ? categorias[depreciacao.IdCategoria].Nome : null;
                depreciacao.NomeDaUnidadeDeNegocio = (depreciacao.IdUnidadeDeNegocio.HasValue) && unidadesDeNegocio.ContainsKey(depreciacao.IdUnidadeDeNegocio.Value) ? unidadesDeNegocio[depreciacao.IdUnidadeDeNegocio.Value].Nome : null;
                depreciacao.CodigoReduzidoDaContaContabilImobilizado = contasContabeis.ContainsKey(depreciacao.IdContaContabilImobilizado) ? contasContabeis[depreciacao.IdContaContabilImobilizado].CodigoReduzido : 0;
                depreciacao.ClassificacaoDaContaContabilImobilizado = contasContabeis.ContainsKey(depreciacao.IdContaContabilImobilizado) ? contasContabeis[depreciacao.IdContaContabilImobilizado].Classificacao : null;
                depreciacao.NomeDaContaContabilImobilizado = contasContabeis.ContainsKey(depreciacao.IdContaContabilImobilizado) ? contasContabeis[depreciacao.IdContaContabilImobilizado].Nome : null;
                depreciacao.CodigoReduzidoDaContaContabilDepreciacao = (depreciacao.IdContaContabilDepreciacao.HasValue) && contasContabeis.ContainsKey(depreciacao.IdContaContabilDepreciacao.Value) ? contasContabeis[depreciacao.IdContaContabilDepreciacao.Value].CodigoReduzido : 0;
                depreciacao.ClassificacaoDaContaContabilDepreciacao = (depreciacao.IdContaContabilDepreciacao.HasValue) && contasContabeis.ContainsKey(depreciacao.IdContaContabilDepreciacao.Value) ? contasContabeis[depreciacao.IdContaContabilDepreciacao.Value].Classificacao : null;
                depreciacao.NomeDaContaContabilDepreciacao = (depreciacao.IdContaContabilDepreciacao.HasValue) && contasContabeis.ContainsKey(depreciacao.IdContaContabilDepreciacao.Value) ? contasContabeis[depreciacao.IdContaContabilDepreciacao.Value].Nome : null;
                depreciacao.NomeDoCentroDeCustoDepreciacao = (depreciacao.IdCentroDeCustoDepreciacao.HasValue) && centrosDeCustos.ContainsKey(depreciacao.IdCentroDeCustoDepreciacao.Value) ? centrosDeCustos[depreciacao.IdCentroDeCustoDepreciacao.Value].Nome : null;
            }
        }
    }
}
