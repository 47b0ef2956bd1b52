/*
 * Builds and checks the schedule of client obligations. CriaObrigacoesAgendadas takes the
 * obligations from ListaObrigacoesRecorrentesAtivas and their client assignments. It turns each
 * assignment that has a user into due dates over a date range, then matches each date by key
 * against the stored schedule entries. A stored entry held by another user is reassigned, a date
 * with no match becomes a new open entry, and both kinds are returned. VerificaDuplicidade rejects
 * an entry when the same client already has that obligation inside the period set by its
 * periodicity. All reads go through the repositorio set in the constructor.
 */
using DataTransfer.DTO;
using Domain.interfaces;
using Domain.service;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Obrigacoes
{
    public class AgendaDeObrigacoesService : BasicService
    {
        /// <summary>
        /// Stores the repository in the repositorio field, which every method here reads through.
        /// </summary>
        public AgendaDeObrigacoesService(IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        /// <summary>
        /// Returns normally when there is no conflict. Every problem is signalled by throwing
        /// Exception with a message, so callers must catch it to show the text.
        /// </summary>
        public void VerificaDuplicidade(ObrigacaoAgendadaDTO obrigacaoAgendada)
        {
            if (!obrigacaoAgendada.IdObrigacao.HasValue)
                throw new Exception("Obrigação não informada!");
            // A missing obligation id, or an id the repository cannot find, stops the check before
            // any period is worked out.
            ObrigacaoBO obrigacao = repositorio.Obrigacoes.Consulta(obrigacaoAgendada.IdObrigacao.Value);
            if (obrigacao == null)
                throw new Exception($"Obrigação {obrigacaoAgendada.IdObrigacao} não encontrada!");
            // The window is the calendar year, semester, quarter, two-month block or month that
            // holds DataAgendada, chosen by the obligation's Periodicidade.
            PeriodoDTO periodo = GetPeriodoDeValidacaoDeDuplicidade(obrigacao, obrigacaoAgendada);
            // Any stored entry for this client and obligation inside the window counts, whatever
            // its own date or user. Only the first one returned is reported.
            ObrigacaoAgendadaBO existente = repositorio.ObrigacoesAgendadas.Lista(obrigacaoAgendada.IdCliente, obrigacaoAgendada.IdObrigacao.Value, periodo.DataInicial, periodo.DataFinal).FirstOrDefault();
            if (existente == null)
                return;
            // The Usuario getter loads the user through repositorio, so the entry is given this
            // service's repository before its user name is read.
            existente.Repositorio = repositorio;
            string dataFormatada = existente.DataAgendada.ToString("dd/MM/yyyy");
            // An entry dated 5 March 2024 with a user gives a message ending in "em 05/03/2024".
            // An entry without IdUsuario gets the second message, so Usuario is never read for it.
            string mensagem = existente.IdUsuario.HasValue
                ? $"Obrigação já consta na agenda de {existente.Usuario.Nome} em {dataFormatada}"
                : $"Obrigação já consta em {dataFormatada}, mas sem usuário designado";
            throw new Exception(mensagem);
        }

        /// <summary>
        /// Returns only entries that need saving. These are new ones for due dates with no stored
        /// match, and stored ones whose user differs from the assignment's. Stored entries that
        /// already have the right user are left out.
        /// </summary>
        public List<ObrigacaoAgendadaBO> CriaObrigacoesAgendadas(DateTime dataInicial, DateTime dataFinal, List<int> idsClientes)
        {
            List<ObrigacaoAgendadaBO> retorno = new List<ObrigacaoAgendadaBO>();
            List<ObrigacaoBO> obrigacoes = repositorio.Obrigacoes.ListaObrigacoesRecorrentesAtivas();
            List<int> idsObrigacoes = obrigacoes.Select(o => o.Id).ToList();

            // Assignments are fetched once for all these obligations and the given clients, then
            // grouped by obligation id, so the loop below looks them up without further queries.
            ILookup<int, AtribuicaoDeObrigacaoBO> atribuicoes =
                repositorio.AtribuicoesDeObrigacoes.Lista(idsObrigacoes, idsClientes)
                .ToLookup(a => a.IdObrigacao);

            // Maps both kinds of key to stored entries. A day-suffixed key is two characters
            // longer than a month key, so the two kinds never clash.
            Dictionary<string, ObrigacaoAgendadaBO> mapAgendas = new Dictionary<string, ObrigacaoAgendadaBO>();

            List<ObrigacaoAgendadaBO> agendasPersistidas = repositorio.ObrigacoesAgendadas.Lista(dataFinal);
            foreach (ObrigacaoAgendadaBO obrigacaoAgendada in agendasPersistidas)
            {
                // Each entry is also kept under its key with the day, which daily and weekly
                // obligations match on.
                string chaveDoDia = obrigacaoAgendada.Chave + obrigacaoAgendada.DataAgendada.ToString("dd");
                // When several stored entries share a key, the first one listed keeps it and later
                // ones are ignored.
                if (!mapAgendas.ContainsKey(chaveDoDia))
                    mapAgendas.Add(chaveDoDia, obrigacaoAgendada);
                if (mapAgendas.ContainsKey(obrigacaoAgendada.Chave))
                {
                    continue;
                }
                else
                {
                    mapAgendas.Add(obrigacaoAgendada.Chave, obrigacaoAgendada);
                }
            }

            foreach (ObrigacaoBO obrigacao in obrigacoes)
            {
                // Obligations with no assignment for the given clients produce nothing.
                if (!atribuicoes.Contains(obrigacao.Id))
                    continue;
                IEnumerable<AtribuicaoDeObrigacaoBO> atribuicoesDaObrigacao = atribuicoes[obrigacao.Id];
                foreach (AtribuicaoDeObrigacaoBO atribuicao in atribuicoesDaObrigacao)
                {
                    // Assignments without a user are skipped, so no entry is created or reassigned
                    // for them.
                    if (atribuicao.IdUsuario == null)
                        continue;
                    // Both calculators return an empty list instead of throwing when the start
                    // date or day cannot be built.
                    List<DateTime> vencimentos = (obrigacao.IsIncrementoDiario)
                        ? CalculaVencimentosDiarios(obrigacao, atribuicao, dataInicial, dataFinal)
                        : CalculaVencimentosMensais(obrigacao, atribuicao, dataInicial, dataFinal);
                    if (!vencimentos.Any())
                        continue;
                    foreach (DateTime vencimento in vencimentos)
                    {
                        // The key is obligation, client, year and month, so a due date matches any
                        // stored entry of that month regardless of its day. For example,
                        // obligation 12, client 345, 15 March 2024 gives "000012000345202403".
                        // Daily and weekly obligations fall due several times a month, so their
                        // key also holds the day ("00001200034520240315").
                        string chave = new ObrigacaoAgendadaBO().MontaChave(atribuicao.IdObrigacao, atribuicao.IdCliente, vencimento);
                        if (obrigacao.IsIncrementoDiario)
                            chave += vencimento.ToString("dd");
                        // A hit may be a stored entry found under its month key or under its day
                        // key. Both keys point at the same object, so changing its user here
                        // changes it under both.
                        if (mapAgendas.ContainsKey(chave))
                        {
                            ObrigacaoAgendadaBO agendaChaveada = mapAgendas[chave];
                            // Only a different user counts as a change. The stored date is kept
                            // even when the computed due date falls on another day of the same
                            // month.
                            if (agendaChaveada.IdUsuario != atribuicao.IdUsuario)
                            {
                                agendaChaveada.IdUsuario = atribuicao.IdUsuario;
                                retorno.Add(agendaChaveada);
                            }
                        }
                        else
                        {
                            // New entries start with Situacao "Em aberto" and carry the
                            // obligation's name. Id and TimeStamp stay at their defaults.
                            ObrigacaoAgendadaBO agenda = new ObrigacaoAgendadaBO
                            {
                                DataAgendada = vencimento,
                                IdCliente = atribuicao.IdCliente,
                                IdObrigacao = atribuicao.IdObrigacao,
                                IdUsuario = atribuicao.IdUsuario,
                                Nome = obrigacao.Nome,
                                Situacao = "Em aberto"
                            };
                            retorno.Add(agenda);
                        }
                    }
                }
            }
            return retorno;
        }

        /// <summary>
        /// Periods end at midnight of their last day. Month ends are fixed except February, which
        /// comes from MyDate.UltimoDiaDoMes. For a Trimestral obligation dated 15 August 2024, the
        /// first two checks fail and the third matches, giving 1 July to 30 September 2024.
        /// </summary>
        private static PeriodoDTO GetPeriodoDeValidacaoDeDuplicidade(ObrigacaoBO obrigacao, ObrigacaoAgendadaDTO obrigacaoAgendada)
        {
            switch (obrigacao.Periodicidade)
            {
                case "Anual":
                    return new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 1, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 12, 31));
                case "Semestral":
                    {
                        PeriodoDTO primeiroSemestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 1, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 6, 30));
                        PeriodoDTO segundoSemestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 7, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 12, 31));
                        if (primeiroSemestre.Contains(obrigacaoAgendada.DataAgendada))
                            return primeiroSemestre;
                        else
                            return segundoSemestre;
                    }
                case "Trimestral":
                    {
                        PeriodoDTO primeiroTrimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 1, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 3, 31));
                        PeriodoDTO segundoTrimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 4, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 6, 30));
                        PeriodoDTO terceiroTrimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 7, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 9, 30));
                        PeriodoDTO quartoTrimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 10, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 12, 31));
                        if (primeiroTrimestre.Contains(obrigacaoAgendada.DataAgendada))
                            return primeiroTrimestre;
                        if (segundoTrimestre.Contains(obrigacaoAgendada.DataAgendada))
                            return segundoTrimestre;
                        if (terceiroTrimestre.Contains(obrigacaoAgendada.DataAgendada))
                            return terceiroTrimestre;
                        return quartoTrimestre;
                    }
                case "Bimestral":
                    {
                        PeriodoDTO primeiroBimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 1, 1), MyDate.UltimoDiaDoMes(2, obrigacaoAgendada.DataAgendada.Year));
                        PeriodoDTO segundoBimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 3, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 4, 30));
                        PeriodoDTO terceiroBimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 5, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 6, 30));
                        PeriodoDTO quartoBimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 7, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 8, 31));
                        PeriodoDTO quintoBimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 9, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 10, 31));
                        PeriodoDTO sextoBimestre = new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, 11, 1), new DateTime(obrigacaoAgendada.DataAgendada.Year, 12, 31));
                        if (primeiroBimestre.Contains(obrigacaoAgendada.DataAgendada))
                            return primeiroBimestre;
                        if (segundoBimestre.Contains(obrigacaoAgendada.DataAgendada))
                            return segundoBimestre;
                        if (terceiroBimestre.Contains(obrigacaoAgendada.DataAgendada))
                            return terceiroBimestre;
                        if (quartoBimestre.Contains(obrigacaoAgendada.DataAgendada))
                            return quartoBimestre;
                        if (quintoBimestre.Contains(obrigacaoAgendada.DataAgendada))
                            return quintoBimestre;
                        return sextoBimestre;
                    }
            }
            // Any other Periodicidade, including null, falls back to the calendar month of
            // DataAgendada. For example, 10 April 2024 gives 1 to 30 April 2024.
            return new PeriodoDTO(new DateTime(obrigacaoAgendada.DataAgendada.Year, obrigacaoAgendada.DataAgendada.Month, 1), MyDate.UltimoDiaDoMes(obrigacaoAgendada.DataAgendada.Month, obrigacaoAgendada.DataAgendada.Year));
        }

        /// <summary>
        /// Starts from the assignment's own start date when PrazoPorCliente is set, otherwise from
        /// the obligation's, and steps IncrementoDiario days at a time up to dataFinal. With a
        /// start of 1 March 2024, a step of 7 and dataFinal 31 March, the candidates are 1, 8, 15,
        /// 22 and 29 March. Dates before dataInicial are generated too and only dropped afterwards.
        /// </summary>
        private List<DateTime> CalculaVencimentosDiarios(ObrigacaoBO obrigacao, AtribuicaoDeObrigacaoBO atribuicao, DateTime dataInicial, DateTime dataFinal)
        {
            // A null start field on the assignment, or a day, month or year that makes no valid
            // date, throws inside this try and yields no due dates.
            try
            {
                List<DateTime> vencimentos = new List<DateTime>();
                DateTime vencimento = obrigacao.PrazoPorCliente ? new DateTime(atribuicao.AnoInicial.Value, atribuicao.MesInicial.Value, atribuicao.Dia.Value) : new DateTime(obrigacao.AnoInicial, obrigacao.MesInicial, obrigacao.Dia);
                while (vencimento <= dataFinal)
                {
                    if (MesmoDiaDaSemana(vencimento, obrigacao))
                        vencimentos.Add(vencimento);
                    vencimento = vencimento.AddDays(obrigacao.IncrementoDiario);
                }
                List<DateTime> vencimentosOrganizados = (from v in vencimentos
                                                         where v >= dataInicial
                                                         orderby v
                                                         select v).ToList();
                return vencimentosOrganizados;
            }
            catch
            {
                return new List<DateTime>();
            }
        }

        /// <summary>
        /// Weekend days are filtered only for obligations marked IsDiaria. A Saturday is kept when
        /// IsIncluirSabados is set and a Sunday when IsIncluirDomingos is set. Every other date,
        /// and every date of other obligations, passes.
        /// </summary>
        private static bool MesmoDiaDaSemana(DateTime vencimento, ObrigacaoBO obrigacao)
        {
            if (obrigacao.IsDiaria && vencimento.IsSabado())
                return obrigacao.IsIncluirSabados;
            else if (obrigacao.IsDiaria && vencimento.IsDomingo())
                return obrigacao.IsIncluirDomingos;
            return true;
        }

        /// <summary>
        /// Steps from the start month by IncrementoMensal months at a time, adding one due date per
        /// step until the date passes dataFinal. When DiaUtil is set, the date comes from
        /// GetUltimoDiaUtilDoMes, which reads the obligation's Dia even when PrazoPorCliente is
        /// set. Otherwise it comes from GetVencimentoMensal with the assignment's or the
        /// obligation's day.
        /// </summary>
        private List<DateTime> CalculaVencimentosMensais(ObrigacaoBO obrigacao, AtribuicaoDeObrigacaoBO atribuicao, DateTime dataInicial, DateTime dataFinal)
        {
            try
            {
                List<DateTime> vencimentos = new List<DateTime>();
                MyMonthAndYear periodo = obrigacao.PrazoPorCliente ? new MyMonthAndYear(atribuicao.MesInicial.Value, atribuicao.AnoInicial.Value) : new MyMonthAndYear(obrigacao.MesInicial, obrigacao.AnoInicial);
                // A null day throws at .Value on the GetVencimentoMensal path, and the catch turns
                // that into an empty list.
                int? diaVencimento = obrigacao.PrazoPorCliente ? atribuicao.Dia : obrigacao.Dia;
                DateTime vencimento = (obrigacao.DiaUtil)
                    ? GetUltimoDiaUtilDoMes(periodo.Month, periodo.Year, obrigacao)
                    : GetVencimentoMensal(diaVencimento.Value, periodo.Month, periodo.Year, obrigacao);
                while (vencimento <= dataFinal)
                {
                    vencimentos.Add(vencimento);
                    // AddMonths is called for its effect on periodo; its result is not assigned.
                    periodo.AddMonths(obrigacao.IncrementoMensal);
                    vencimento = (obrigacao.DiaUtil)
                        ? GetUltimoDiaUtilDoMes(periodo.Month, periodo.Year, obrigacao)
                        : GetVencimentoMensal(diaVencimento.Value, periodo.Month, periodo.Year, obrigacao);
                }
                // Months before dataInicial are still walked from the start month and only
                // filtered out here.
                List<DateTime> vencimentosOrganizados = (from v in vencimentos
                                                         where v >= dataInicial
                                                         orderby v
                                                         select v).ToList();
                return vencimentosOrganizados;
            }
            catch
            {
                return new List<DateTime>();
            }
        }

        /// <summary>
        /// Clamps the day to the month's length, so day 31 in April 2024 gives 30 April. A date
        /// that MyDate does not count as a business day then moves back to the previous business
        /// day when AnteciparDiasNaoUteis is set, and otherwise forward to the next one.
        /// </summary>
        private static DateTime GetVencimentoMensal(int diaPadrao, int mes, int ano, ObrigacaoBO obrigacao)
        {
            int ultimoDiaDoMes = MyDate.UltimoDiaDoMes(mes, ano).Day;
            int dia = (diaPadrao <= ultimoDiaDoMes)
                ? diaPadrao
                : ultimoDiaDoMes;
            DateTime vencimento = new DateTime(ano, mes, dia);
            if (!new MyDate().IsDiaUtil(vencimento))
                vencimento = (obrigacao.AnteciparDiasNaoUteis)
                    ? MyDate.DiaUtilAnterior(vencimento)
                    : MyDate.ProximoDiaUtil(vencimento);
            return vencimento;
        }

        /// <summary>
        /// A Dia of 30 means the month's last business day. Any other Dia goes through
        /// MyDate.DiaUtil, and the result is capped at that last business day.
        /// </summary>
        private static DateTime GetUltimoDiaUtilDoMes(int mes, int ano, ObrigacaoBO obrigacao)
        {
            if (obrigacao.Dia == 30)
                return MyDate.UltimoDiaUtilDoMes(mes, ano);
            DateTime vencimento = new MyDate().DiaUtil(obrigacao.Dia, mes, ano);
            if (vencimento > MyDate.UltimoDiaUtilDoMes(mes, ano))
                vencimento = MyDate.UltimoDiaUtilDoMes(mes, ano);
            return vencimento;
        }
    }
}
