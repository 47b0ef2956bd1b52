/*
 * Replaces repeated strings on a collection of objects with small integer keys, and puts the
 * strings back, reaching the properties by name through reflection. Normalizer<T> wraps the
 * collection and changes its items in place. Normalize gives each distinct non-null value of one
 * string property an id, writes that id into a key property and returns the id-to-string list.
 * Denormalize reads the key and writes the matching string back. The static extension classes pair
 * each string property of a DTO's items with its key property and keep the returned list on the
 * DTO for Denormalize to use.
 */
using Constants.VO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Domain.normalizer {
    public class Normalizer<T> {

        /// <summary>
        /// Enumerated again on every Normalize and Denormalize call, so it must yield the same
        /// items each time.
        /// </summary>
        private readonly IEnumerable<T> collection;

        public Normalizer(IEnumerable<T> collection) {
            this.collection = collection;
        }

        /// <summary>
        /// Both names must be public properties of T. The data property must hold a string, since
        /// its value is cast to String, and the key property must accept an int. Ids start at 1,
        /// count up in the order values are first met and restart on every call. Example: values
        /// "A", null, "B", "A" set keys 1, unchanged, 2, 1 and return (1, "A") and (2, "B").
        /// </summary>
        public List<GenericoVO> Normalize(String dataPropertyName, string keyPropertyName) {

            var map = new Dictionary<String, GenericoVO>();
            var type = typeof(T);
            var dataProperty = type.GetProperty(dataPropertyName);
            var keyProperty = type.GetProperty(keyPropertyName);

            int id = 0;
            foreach (var item in collection) {
                var value = ((String)dataProperty.GetValue(item, null));
                if (value == null) continue;

                GenericoVO vo;
                if (!map.ContainsKey(value)) {
                    vo = new GenericoVO(++id, value);
                    map.Add(value, vo);
                }
                else vo = map[value];

                keyProperty.SetValue(item, vo.Id, null);
            }

            return map.Values.ToList();
        }

        /// <summary>
        /// Skips a key of 0 or null, which Normalize never issues, and also skips a key absent from
        /// valueObjects; in both cases the data property keeps its current value. valueObjects must
        /// not repeat an Id, or ToDictionary throws.
        /// </summary>
        public void Denormalize(List<GenericoVO> valueObjects, String dataPropertyName, string keyPropertyName) {

            var map = valueObjects.ToDictionary(o => o.Id);
            var type = typeof(T);
            var dataProperty = type.GetProperty(dataPropertyName);
            var keyProperty = type.GetProperty(keyPropertyName);

            foreach (var item in collection) {
                // Unboxing to int? accepts a key property of type int or int?; a key property of
                // any other type throws InvalidCastException.
                var key = ((int?)keyProperty.GetValue(item, null));
                if ((!key.HasValue) || (key.Value == 0)) continue;
                if (!map.ContainsKey(key.Value)) continue;

                var vo = map[key.Value];

                dataProperty.SetValue(item, vo.Nome, null);
            }
        }
    }

    public static class PluviometrosNormalizer {

        /// <summary>
        /// Only NomeDaFazenda is reduced; Fazendas receives the distinct names, and their ids are
        /// stored in each item's NomeDaFazendaKey.
        /// </summary>
        public static void Normalize(this DataTransfer.DTO.PluviometrosDTO pluviometros) {

            var normalizer = new Normalizer<DataTransfer.DTO.PluviometrosDTO.Pluviometro>(pluviometros.Pluviometros);
            pluviometros.Fazendas = normalizer.Normalize("NomeDaFazenda", "NomeDaFazendaKey");
        }

        public static void Denormalize(this DataTransfer.DTO.PluviometrosDTO pluviometros) {

            var normalizer = new Normalizer<DataTransfer.DTO.PluviometrosDTO.Pluviometro>(pluviometros.Pluviometros);
            normalizer.Denormalize(pluviometros.Fazendas, "NomeDaFazenda", "NomeDaFazendaKey");
        }
    }

    public static class LogContabilNormalizer {

        public static void Normalize(this DataTransfer.DTO.LogContabilDTO log) {

            var normalizer = new Normalizer<DataTransfer.DTO.LogContabilDTO.Item>(log.Itens);
            // Classificacao and NomeDaConta both belong to the account, so their lists are keyed
            // by the account's own IdContaContabil, which stays on each item; Denormalize reads
            // both back through it.
            var umPorConta = log.Itens.GroupBy(i => i.IdContaContabil).Select(g => g.First()).ToList();
            log.Classificacoes = umPorConta.Select(i => new GenericoVO(i.IdContaContabil, i.Classificacao)).ToList();
            log.NomesDeContas = umPorConta.Select(i => new GenericoVO(i.IdContaContabil, i.NomeDaConta)).ToList();
            // These calls write the list ids into IdEmpresa, IdCentroDeCusto and
            // IdUnidadeDeNegocio, which Denormalize reads back to restore the names.
            log.Empresas = normalizer.Normalize("NomeDaEmpresa", "IdEmpresa");
            log.CentrosDeCustos = normalizer.Normalize("NomeDoCentroDeCusto", "IdCentroDeCusto");
            log.UnidadesDeNegocios = normalizer.Normalize("NomeDaUnidadeDeNegocio", "IdUnidadeDeNegocio");
            log.Origens = normalizer.Normalize("Origem", "OrigemKey");
        }

        public static void Denormalize(this DataTransfer.DTO.LogContabilDTO log) {

            var normalizer = new Normalizer<DataTransfer.DTO.LogContabilDTO.Item>(log.Itens);
            normalizer.Denormalize(log.Classificacoes, "Classificacao", "IdContaContabil");
            normalizer.Denormalize(log.NomesDeContas, "NomeDaConta", "IdContaContabil");
            normalizer.Denormalize(log.Empresas, "NomeDaEmpresa", "IdEmpresa");
            normalizer.Denormalize(log.CentrosDeCustos, "NomeDoCentroDeCusto", "IdCentroDeCusto");
            normalizer.Denormalize(log.UnidadesDeNegocios, "NomeDaUnidadeDeNegocio", "IdUnidadeDeNegocio");
            normalizer.Denormalize(log.Origens, "Origem", "OrigemKey");
        }
    }

    public static class FilaDeFaturamentoNormalizer {

        /// <summary>
        /// Twelve text fields, each paired with its own Key property, are reduced into twelve
        /// lists. The calls touch different properties, so their order does not matter.
        /// </summary>
        public static void Normalize(this DataTransfer.DTO.FilaDeFaturamentoDTO fila) {

            var normalizer = new Normalizer<DataTransfer.DTO.FilaDeFaturamentoDTO.Item>(fila.Itens);
            fila.Empresas = normalizer.Normalize("NomeDaEmpresa", "NomeDaEmpresaKey");
            fila.Clientes = normalizer.Normalize("NomeDoCliente", "NomeDoClienteKey");
            fila.Sacados = normalizer.Normalize("NomeDoSacado", "NomeDoSacadoKey");
            fila.Origens = normalizer.Normalize("Origem", "OrigemKey");
            fila.Situacoes = normalizer.Normalize("Situacao", "SituacaoKey");
            fila.NotasDeEmpenho = normalizer.Normalize("NumeroDaNotaDeEmpenho", "NumeroDaNotaDeEmpenhoKey");
            fila.Dotacoes = normalizer.Normalize("NumeroDaDotacao", "NumeroDaDotacaoKey");
            fila.Departamentos = normalizer.Normalize("NomeDoDepartamento", "NomeDoDepartamentoKey");
            fila.Unidades = normalizer.Normalize("NomeDaUnidade", "NomeDaUnidadeKey");
            fila.CentrosDeCustos = normalizer.Normalize("NomeDoCentroDeCustos", "NomeDoCentroDeCustosKey");
            fila.NomesDeFornecedores = normalizer.Normalize("NomeDoFornecedor", "NomeDoFornecedorKey");
            fila.CnpjsDeFornecedores = normalizer.Normalize("CnpjDoFornecedor", "CnpjDoFornecedorKey");
        }

        public static void Denormalize(this DataTransfer.DTO.FilaDeFaturamentoDTO fila) {

            var normalizer = new Normalizer<DataTransfer.DTO.FilaDeFaturamentoDTO.Item>(fila.Itens);
            normalizer.Denormalize(fila.Empresas, "NomeDaEmpresa", "NomeDaEmpresaKey");
            normalizer.Denormalize(fila.Clientes, "NomeDoCliente", "NomeDoClienteKey");
            normalizer.Denormalize(fila.Sacados, "NomeDoSacado", "NomeDoSacadoKey");
            normalizer.Denormalize(fila.Origens, "Origem", "OrigemKey");
            normalizer.Denormalize(fila.Situacoes, "Situacao", "SituacaoKey");
            normalizer.Denormalize(fila.NotasDeEmpenho, "NumeroDaNotaDeEmpenho", "NumeroDaNotaDeEmpenhoKey");
            normalizer.Denormalize(fila.Dotacoes, "NumeroDaDotacao", "NumeroDaDotacaoKey");
            normalizer.Denormalize(fila.Departamentos, "NomeDoDepartamento", "NomeDoDepartamentoKey");
            normalizer.Denormalize(fila.Unidades, "NomeDaUnidade", "NomeDaUnidadeKey");
            normalizer.Denormalize(fila.CentrosDeCustos, "NomeDoCentroDeCustos", "NomeDoCentroDeCustosKey");
            normalizer.Denormalize(fila.NomesDeFornecedores, "NomeDoFornecedor", "NomeDoFornecedorKey");
            normalizer.Denormalize(fila.CnpjsDeFornecedores, "CnpjDoFornecedor", "CnpjDoFornecedorKey");

            // Without RequisitosParaFaturamento only the names are restored. The list must not
            // repeat an IdCliente, as ToDictionary throws on duplicate keys. Items whose client is
            // not listed keep their current Exige flags.
            if (fila.RequisitosParaFaturamento == null) return;
            var map = fila.RequisitosParaFaturamento.ToDictionary(r => r.IdCliente);
            foreach (var item in fila.Itens) {
                if (!map.ContainsKey(item.IdCliente)) continue;
                var requisitos = map[item.IdCliente];
                item.ExigeNotaFiscalEmPdf = requisitos.NotaFiscalEmPdf;
                item.ExigeNotaFiscalEmXml = requisitos.NotaFiscalEmXml;
                item.ExigeRequisicaoDeServicoExterno = requisitos.RequisicaoDeServicoExterno;
                item.ExigeAutorizacaoDeServico = requisitos.AutorizacaoDeServico;
            }
        }
    }
}
