/*
 * Works out, for each active maintenance rule, the next scheduled maintenance. It steps the rule's
 * first-occurrence value forward in whole cycles until that value reaches today's date or the
 * asset's latest meter reading. GeraProximasManutencoes loads the active rules and the future
 * scheduled maintenance from the repository, groups the scheduled entries by rule id, and passes
 * each rule with its group to GeraProximaManutencao. That method reuses a scheduled entry whose
 * planned value equals the computed one, or else builds a new one, and then copies the rule's
 * fields onto it.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.interfaces;

namespace Domain.Frota
{
    public class AgendaDeManutencoesService
    {
        /// <summary>
        /// Used by both methods, and also assigned to every ManutencaoAgendadaBO this class
        /// returns.
        /// </summary>
        private readonly IRepositorio repositorio;

        public AgendaDeManutencoesService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public ManutencaoAgendadaBO GeraProximaManutencao(RegraDeManutencaoBO regra, IEnumerable<ManutencaoAgendadaBO> manutencoesExistentes )
        {
            // Matching is an exact, case-sensitive string comparison, so a TipoDeCiclo outside the
            // three cases falls to the default branch.
            switch (regra.TipoDeCiclo)
            {
                case "Dias":
                    {
                        // With no first date the anchor is today, so the loop below doesn't run
                        // and today is the result.
                        var dataProximaManutencao = regra.DataPrimeiraOcorrencia ?? System.DateTime.Today;

                        // Advances by Ciclo days until the date is today or later, and a date
                        // equal to today stops the loop. Example: an anchor 10 days ago with Ciclo
                        // 7 goes -10, -3, then lands 4 days from today.
                        while (dataProximaManutencao < System.DateTime.Today)
                        {
                            dataProximaManutencao = dataProximaManutencao.AddDays(regra.Ciclo);
                        }

                        // An existing entry with the same planned date is reused and overwritten,
                        // so running this again updates that entry instead of adding a second one.
                        var manutencao = manutencoesExistentes.FirstOrDefault(m => m.DataPrevista == dataProximaManutencao);

                        var manutencaoAgendada = manutencao ?? new ManutencaoAgendadaBO();
                        
                        manutencaoAgendada.DataPrevista = dataProximaManutencao;
                        manutencaoAgendada.IdItemDeImobilizado = regra.IdItemDeImobilizado;
                        manutencaoAgendada.IdRegra = regra.Id;
                        manutencaoAgendada.IdTipoDeManutencao = regra.IdTipoDeManutencao;
                        manutencaoAgendada.Observacoes = regra.Observacoes;
                        manutencaoAgendada.Repositorio = repositorio;
                        manutencaoAgendada.TipoDeCiclo = regra.TipoDeCiclo;

                        return manutencaoAgendada;
                    }
                case "Horas":
                    {
                        // With no first occurrence, counting starts from meter value 0.
                        var horimetroProximaManutencao = regra.HorasPrimeiraOcorrencia ?? 0;

                        // Gets the asset's current meter reading; the Km branch below calls the
                        // same query.
                        var horimetroAtual = repositorio.ItensDoImobilizado.ConsultaUltimaLeituraDeHorimetroOdometro(regra.IdItemDeImobilizado);

                        // Example: first occurrence 100, Ciclo 250 and reading 600 go 100, 350,
                        // 600, and the loop stops at 600 because a value equal to the reading is
                        // not behind it.
                        while (horimetroProximaManutencao < horimetroAtual )
                        {
                            horimetroProximaManutencao += regra.Ciclo;
                        }

                        // Reuse is decided by the planned meter value, not by the date.
                        var manutencao = manutencoesExistentes.FirstOrDefault(m => m.HorimetroPrevisto == horimetroProximaManutencao);

                        var manutencaoAgendada = manutencao ?? new ManutencaoAgendadaBO();
                        
                        manutencaoAgendada.HorimetroPrevisto = horimetroProximaManutencao;
                        manutencaoAgendada.IdItemDeImobilizado = regra.IdItemDeImobilizado;
                        manutencaoAgendada.IdRegra = regra.Id;
                        manutencaoAgendada.IdTipoDeManutencao = regra.IdTipoDeManutencao;
                        manutencaoAgendada.Observacoes = regra.Observacoes;
                        manutencaoAgendada.Repositorio = repositorio;
                        manutencaoAgendada.TipoDeCiclo = regra.TipoDeCiclo;

                        return manutencaoAgendada;
                    }
                case "Km":
                    {
                        // Mirrors the Horas branch, using KmPrimeiraOcorrencia and KmPrevisto
                        // instead.
                        var kmProximaManutencao = regra.KmPrimeiraOcorrencia ?? 0;

                        var kmAtual = repositorio.ItensDoImobilizado.ConsultaUltimaLeituraDeHorimetroOdometro(regra.IdItemDeImobilizado);

                        while (kmProximaManutencao < kmAtual)
                        {
                            kmProximaManutencao += regra.Ciclo;
                        }

                        var manutencao = manutencoesExistentes.FirstOrDefault(m =>m.KmPrevisto == kmProximaManutencao);

                        var manutencaoAgendada = manutencao ?? new ManutencaoAgendadaBO();
                        
                        manutencaoAgendada.KmPrevisto = kmProximaManutencao;
                        manutencaoAgendada.IdItemDeImobilizado = regra.IdItemDeImobilizado;
                        manutencaoAgendada.IdRegra = regra.Id;
                        manutencaoAgendada.IdTipoDeManutencao = regra.IdTipoDeManutencao;
                        manutencaoAgendada.Observacoes = regra.Observacoes;
                        manutencaoAgendada.Repositorio = repositorio;
                        manutencaoAgendada.TipoDeCiclo = regra.TipoDeCiclo;

                        return manutencaoAgendada;
                    }
                default:
                    return null;
            }
        }

        public List<ManutencaoAgendadaBO> GeraProximasManutencoes()
        {
            var manutencoesAgendadas = new List<ManutencaoAgendadaBO>();

            var regras = repositorio.RegrasDeManutencao.ListaRegrasAtivas();

            // The lookup returns an empty sequence for a rule id that has no future entries, so
            // such a rule gets a newly built entry.
            var manutencoesFuturas = repositorio.ManutencoesAgendadas.ListaManutencoesFuturas().ToLookup(m => m.IdRegra);

            // Called once with all loaded rules, before any rule is processed.
            repositorio.Associa(regras);

            foreach (var regra in regras)
            {
                var manutencoesExistentes = manutencoesFuturas[regra.Id].ToList();

                var proxManutencao = GeraProximaManutencao(regra,manutencoesExistentes);

                // A rule whose TipoDeCiclo matches no case yields null and is left out of the
                // returned list.
                if (proxManutencao != null)
                    manutencoesAgendadas.Add(proxManutencao);
            }
            
            return manutencoesAgendadas;
        }
    }
}
