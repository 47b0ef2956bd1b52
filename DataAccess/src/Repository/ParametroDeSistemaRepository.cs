/*
 * Reads and writes named system parameters stored as text. ConsultaParametro looks a name up once
 * and keeps the BO in a per-instance dictionary. Every typed getter goes through ValorDeParametro
 * and a ParametroDeSistemaDTO that converts the text. AtualizaParametro and SalvaParametro drop
 * the cached entry, so the next lookup queries again. The tax withholding settings are stored the
 * same way, as one JSON value.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// System parameters, one row per name. Values are kept as text and read through the
    /// conversions of ParametroDeSistemaDTO; lookups made through ConsultaParametro are kept for the
    /// life of this repository.
    /// </summary>
    public class ParametroDeSistemaRepository : RepositoryBase, IParametroDeSistemaRepository
    {
        /// <summary>
        /// Name of the parameter whose value holds the JSON of all the withholding settings.
        /// </summary>
        private const string ParametrosDeRetencoes = "PARAMETROS_DAS_RETENCOES_DE_IMPOSTOS";
        /// <summary>
        /// Keyed by parameter name, filled by ConsultaParametro, and kept as long as this instance
        /// lives.
        /// </summary>
        private readonly Dictionary<string, ParametroDeSistemaBO> cache = new Dictionary<string, ParametroDeSistemaBO>();

        private IQueryable<ParametroDeSistemaBO> QueryParametros
        {
            get
            {
                // The projection stays an IQueryable, so the name filter runs in the database.
                return Db.GetTable<ParametroDeSistemaEntity>().Select(parametro => new ParametroDeSistemaBO
                {
                    Id = parametro.Id,
                    TimeStamp = parametro.TimeStamp,
                    Nome = parametro.Nome,
                    Valor = parametro.Valor,
                    Descricao = parametro.Descricao,
                    Protegido = parametro.Protegido
                });
            }
        }

        /// <summary>
        /// Reads IRPF_ATIVADO through the cached, typed path.
        /// </summary>
        public bool IsIrpfAtivado { get { return ValorDeParametroAsBool("IRPF_ATIVADO"); } }

        /// <summary>
        /// DateTime.MinValue when the IRPF books were never closed.
        /// </summary>
        public DateTime DataDeEncerramentoIrpf { get { return ValorDeParametroAsNullableDateTime("DATA_FECHAMENTO_IRPF") ?? DateTime.MinValue; } }

        public ParametroDeSistemaBO ConsultaParametro(string nome)
        {
            if (cache.ContainsKey(nome)) return cache[nome];

            var parametro = ConsultaParametroSemUsarCache(nome);
            // Only parameters that were found are cached, so a missing name is queried again on
            // every call.
            if (parametro != null) cache[nome] = parametro;
            return parametro;
        }

        public ParametroDeSistemaBO ConsultaParametroSemUsarCache(string nome)
        {
            // Always queries the database, neither reading nor filling the cache.
            return QueryParametros.FirstOrDefault(p => p.Nome == nome);
        }

        /// <summary>
        /// Null when the parameter does not exist.
        /// </summary>
        public string ValorDeParametro(string nome)
        {
            return ConsultaParametro(nome)?.Valor;
        }

        /// <summary>
        /// Each typed getter wraps the raw text in a DTO and returns its conversion; the text is
        /// null for a missing parameter, and what each conversion gives for null or malformed text
        /// is up to the DTO.
        /// </summary>
        public bool ValorDeParametroAsBool(string nome) { return comoDTO(nome).ValorAsBool; }
        public int ValorDeParametroAsInt(string nome) { return comoDTO(nome).ValorAsInt; }
        public int? ValorDeParametroAsNulableInt(string nome) { return comoDTO(nome).ValorAsNulableInt; }
        public decimal ValorDeParametroAsDecimal(string nome) { return comoDTO(nome).ValorAsDecimal; }
        public DateTime ValorDeParametroAsDateTime(string nome) { return comoDTO(nome).ValorAsDateTime; }
        public DateTime? ValorDeParametroAsNullableDateTime(string nome) { return comoDTO(nome).ValorAsNullableDateTime; }

        /// <summary>
        /// Numbers are written with ToString(), which uses the current culture: under pt-BR the
        /// decimal 1.5 is stored as "1,5".
        /// </summary>
        public void AtualizaParametro(string nome, int valor) { AtualizaParametro(nome, valor.ToString()); }
        public void AtualizaParametro(string nome, decimal valor) { AtualizaParametro(nome, valor.ToString()); }

        /// <summary>
        /// Writes the value as text, creating the parameter when it does not exist yet. Nothing is
        /// written until the context submits.
        /// </summary>
        public void AtualizaParametro(string nome, string valor)
        {
            // Finds the row by name; a new row is given only its Nome and Valor here.
            var entity = Db.GetTable<ParametroDeSistemaEntity>().FirstOrDefault(p => p.Nome == nome);
            if (entity == null)
            {
                entity = new ParametroDeSistemaEntity { Nome = nome };
                Db.GetTable<ParametroDeSistemaEntity>().InsertOnSubmit(entity);
            }
            entity.Valor = valor;
            cache.Remove(nome);
        }

        public void SalvaParametro(ParametroDeSistemaBO parametro)
        {
            var table = Db.GetTable<ParametroDeSistemaEntity>();

            // Id 0 inserts; any other Id must match a row, or the call throws with the parameter's
            // name. Both branches copy every field through adapta and hook the BO to the entity's
            // change events.
            if (parametro.Id == 0)
            {
                var entity = new ParametroDeSistemaEntity(); adapta(parametro, entity);
                table.InsertOnSubmit(entity); entity.PropertyChanged += parametro.EntityChanged;
            }
            else
            {
                var entity = table.FirstOrDefault(p => p.Id == parametro.Id);
                if (entity == null) throw new Exception(string.Format("Parâmetro {0} não encontrado!", parametro.Nome));
                adapta(parametro, entity);
                entity.PropertyChanged += parametro.EntityChanged;
            }
            // Evicts the cache entry under the name the BO carries.
            cache.Remove(parametro.Nome);
        }

        /// <summary>
        /// The withholding settings are kept together, as JSON, in one parameter; an empty setting
        /// is returned for each tax when it was never saved.
        /// </summary>
        public ParametrosDasRetencoesDeImpostosDTO ConsultaParametrosDasRetencoesDeImpostos()
        {
            var valor = ValorDeParametro(ParametrosDeRetencoes);
            // A missing, empty or blank value gives a new DTO instead of being parsed.
            var parametros = string.IsNullOrWhiteSpace(valor) ? new ParametrosDasRetencoesDeImpostosDTO() : JsonConvert.DeserializeObject<ParametrosDasRetencoesDeImpostosDTO>(valor);

            // Each tax left null gets an empty setting that names its tax, so callers always find
            // all six set.
            parametros.ParametroIR = parametros.ParametroIR ?? new ParametrosDasRetencoesDeImpostosDTO.Parametro { NomeDoTributo = "IRPJ" };
            parametros.ParametroPIS = parametros.ParametroPIS ?? new ParametrosDasRetencoesDeImpostosDTO.Parametro { NomeDoTributo = "PIS" };
            parametros.ParametroCOFINS = parametros.ParametroCOFINS ?? new ParametrosDasRetencoesDeImpostosDTO.Parametro { NomeDoTributo = "COFINS" };
            parametros.ParametroCSLL = parametros.ParametroCSLL ?? new ParametrosDasRetencoesDeImpostosDTO.Parametro { NomeDoTributo = "CSLL" };
            parametros.ParametroISS = parametros.ParametroISS ?? new ParametrosDasRetencoesDeImpostosDTO.Parametro { NomeDoTributo = "ISS" };
            parametros.ParametroINSS = parametros.ParametroINSS ?? new ParametrosDasRetencoesDeImpostosDTO.Parametro { NomeDoTributo = "INSS" };
            return parametros;
        }

        public void SalvaParametrosDasRetencoesDeImpostos(ParametrosDasRetencoesDeImpostosDTO parametros)
        {
            // Valida runs before anything is written, and the whole DTO then replaces the stored
            // JSON.
            parametros.Valida();
            AtualizaParametro(ParametrosDeRetencoes, JsonConvert.SerializeObject(parametros));
        }

        private ParametroDeSistemaDTO comoDTO(string nome)
        {
            // A missing parameter reaches the DTO as a null Valor.
            return new ParametroDeSistemaDTO { Valor = ValorDeParametro(nome) };
        }

        private void adapta(ParametroDeSistemaBO bo, ParametroDeSistemaEntity entity)
        {
            entity.Nome = bo.Nome;
            entity.Valor = bo.Valor;
            entity.Descricao = bo.Descricao;
            entity.Protegido = bo.Protegido;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
