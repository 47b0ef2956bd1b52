/*
 * Declares access to system parameters keyed by a string nome. AtualizaParametro overloads write
 * string, decimal or int values, and ConsultaParametro and ConsultaParametroSemUsarCache return a
 * whole ParametroDeSistemaBO. The ValorDeParametro family returns a value as a string or converted
 * to bool, DateTime, decimal, int, or a nullable int or DateTime.
 */
using System;
using DataTransfer.DTO;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IParametroDeSistemaRepository
    {
        void AtualizaParametro(string nome, string valor);
        void AtualizaParametro(string nome, decimal valor);
        void AtualizaParametro(string nome, int valor);
        ParametroDeSistemaBO ConsultaParametro(string nome);
        ParametroDeSistemaBO ConsultaParametroSemUsarCache(string nome);
        /// <summary>
        /// Returns a ParametrosDasRetencoesDeImpostosDTO and takes no nome argument.
        /// </summary>
        ParametrosDasRetencoesDeImpostosDTO ConsultaParametrosDasRetencoesDeImpostos();
        /// <summary>
        /// These two read-only properties expose a DateTime and a bool with no nome argument.
        /// </summary>
        DateTime DataDeEncerramentoIrpf { get; }
        bool IsIrpfAtivado { get; }
        void SalvaParametro(ParametroDeSistemaBO parametro);
        string ValorDeParametro(string nome);
        bool ValorDeParametroAsBool(string nome);
        DateTime ValorDeParametroAsDateTime(string nome);
        decimal ValorDeParametroAsDecimal(string nome);
        int ValorDeParametroAsInt(string nome);
        /// <summary>
        /// The return types of these two variants admit null, unlike the plain int and DateTime
        /// versions above.
        /// </summary>
        int? ValorDeParametroAsNulableInt(string nome);
        DateTime? ValorDeParametroAsNullableDateTime(string nome);
    }
}
