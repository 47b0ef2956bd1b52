/*
 * Reads prescriptions of medicines for feed, together with their prescribed medicines, attachments
 * and dosages, from the tables exposed by Db, and shapes them into DTOs. The private query
 * properties are composable IQueryables that the public methods filter, order and run;
 * ConsultaPrescricao runs three of them to fill one prescription DTO. Modal doses are the most
 * frequent DoseMgPorKgPV over the last 180 days, and ListaMedicamentosAPrescrever uses them to
 * prefill the dose of each medicine in a feed's current formula. The repositorio field is created
 * with each reader instance and is used only by that last method.
 */
using DataAccess.Context;
using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Racoes;
using Domain.interfaces;
using Infra;
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Linq;
using static DataTransfer.DTO.PrescricaoDeMedicamentosParaRacaoDTO;


namespace DataAccess.Reader
{
    public partial class PrescricaoDeMedicamentosParaRacaoReader : BasicReader
    {
        /// <summary>
        /// ListaMedicamentosAPrescrever fetches the current formula through this repository, then
        /// assigns the same repository to the formula before reading its totals and items.
        /// </summary>
        private readonly IRepositorio repositorio = new Repositorio();

        /// <summary>
        /// Holds one prescription's summed batch feed quantity from its dosages, as produced by
        /// QueryEstatisticasDeDosagens.
        /// </summary>
        public class EstatisticaDeDosagens
        {
            public int IdPrescricao { get; set; }
            public decimal QuantidadeDosada { get; set; }
        }

        /// <summary>
        /// Pairs a medicine id with its most frequent recent dose, as produced by
        /// ListaDosesModaisDeMedicamentos.
        /// </summary>
        public class DoseModal
        {
            public int IdMedicamento { get; set; }
            public decimal Dose { get; set; }
        }

        /// <summary>
        /// Uses an inner join, so a prescribed row whose IdMedicamento has no stock item is
        /// dropped. Each access builds a fresh deferred query that callers narrow by IdPrescricao
        /// before running it.
        /// </summary>
        private IQueryable<MedicamentoPrescritoDTO> QueryMedicamentosPrescritos
        {
            get
            {
                return from medicamentoPrescrito in Db.GetTable<MedicamentoPrescritoParaRacaoEntity>()
                       join medicamento in Db.GetTable<ItemDeEstoqueEntity>() on
                        medicamentoPrescrito.IdMedicamento equals medicamento.Id
                       select new MedicamentoPrescritoDTO()
                       {
                           DoseMgPorKgPV = medicamentoPrescrito.DoseMgPorKgPV,
                           Id = medicamentoPrescrito.Id,
                           IdPrescricao = medicamentoPrescrito.IdPrescricao,
                           Medicamento = new ItemDeEstoqueDTO
                           {
                               Id = medicamentoPrescrito.IdMedicamento,
                               Nome = medicamento.Nome
                           },
                           InclusaoKgPorTon = medicamentoPrescrito.InclusaoKgPorTon,
                           Sequencia = medicamentoPrescrito.Sequencia
                       };
            }
        }

        /// <summary>
        /// Keeps only files whose Origem equals the literal below, and inner-joins the uploading
        /// user, so a file without a matching user is left out. ConsultaPrescricao matches IdOrigem
        /// against the prescription Id.
        /// </summary>
        private IQueryable<AnexoDTO> QueryAnexos
        {
            get
            {
                return Db.GetTable<ArquivoEntity>()
                   .Join(Db.GetTable<UsuarioEntity>(),
                       anexo => anexo.IdUsuario,
                       usuario => usuario.Id,
                       (anexo, usuario) => new { anexo, usuario })
                   .Where(h => h.anexo.Origem == "Prescrição de Medicamentos para Ração")
                   .Select(h => new AnexoDTO
                   {
                       ArquivadoEm = h.anexo.ArquivadoEm,
                       Extensao = h.anexo.Extensao,
                       Id = h.anexo.Id,
                       IdOrigem = h.anexo.IdOrigem,
                       Nome = h.anexo.Nome,
                       NomeDoUsuario = h.usuario.Nome,
                       Tamanho = h.anexo.Tamanho,

                   });
            }
        }

        /// <summary>
        /// QuantidadeDeRacao is taken from the joined batch's QuantidadeAProduzir rather than from
        /// the dosage row. A dosage whose batch is missing is excluded by the inner join.
        /// </summary>
        private IQueryable<DosagemDTO> QueryDosagens
        {
            get
            {
                return Db.GetTable<DosagemDeMedicamentosParaRacaoEntity>()
                    .Join(Db.GetTable<BateladaDeRacaoEntity>(),
                        dosagem => dosagem.IdBatelada,
                        batelada => batelada.Id,
                        (dosagem, batelada) => new
                        {
                            batelada,
                            dosagem
                        })
                    .Select(o => new DosagemDTO
                    {
                        DataDeProducao = o.batelada.DataDeProducao,
                        IdBatelada = o.batelada.Id,
                        IdDosagem = o.dosagem.Id,
                        IdPrescricao = o.dosagem.IdPrescricao,
                        NumeroDaBatelada = o.batelada.NumeroDaBatelada,
                        QuantidadeDeRacao = o.batelada.QuantidadeAProduzir
                    });
            }
        }

        /// <summary>
        /// Sums QuantidadeDeRacaoDaBatelada per IdPrescricao on the database side. A prescription
        /// with no dosage rows yields no entry at all, rather than a zero.
        /// </summary>
        private IQueryable<EstatisticaDeDosagens> QueryEstatisticasDeDosagens
        {
            get
            {
                return Db.GetTable<DosagemDeMedicamentosParaRacaoEntity>()
                              .GroupBy(dosagem => dosagem.IdPrescricao)
                              .Select(grupo => new EstatisticaDeDosagens
                              {
                                  IdPrescricao = grupo.Key,
                                  QuantidadeDosada = grupo.Sum(d => d.QuantidadeDeRacaoDaBatelada)
                              });
            }

        }

        /// <summary>
        /// The query returns each emission year and month pair once, sorted ascending. A single
        /// pass then opens a year node whenever the year rises and a month node whenever the month
        /// rises. For example, the pairs (Y,11), (Y,12), (Y+1,3) give two year nodes: the first
        /// holds months 11 and 12, the second holds month 3.
        /// </summary>
        public ArvoreDePrescricoesDeMedicamentosParaRacoesDTO ListaArvore()
        {
            var query = from prescricao in Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>()
                        group prescricao by new { prescricao.DataDeEmissao.Year, prescricao.DataDeEmissao.Month }
                        into grupo
                        select new { grupo.Key.Year, grupo.Key.Month };

            var consulta = from m in query
                           orderby m.Year, m.Month
                           select new { m.Year, m.Month };

            var lista = consulta.ToList();

            var arvore = new ArvoreDePrescricoesDeMedicamentosParaRacoesDTO
            {
                Anos = new List<ArvoreDePrescricoesDeMedicamentosParaRacoesDTO.NodeAno>()
            };

            ArvoreDePrescricoesDeMedicamentosParaRacoesDTO.NodeAno nodeAno = null;
            ArvoreDePrescricoesDeMedicamentosParaRacoesDTO.NodeMes nodeMes = null;


            foreach (var m in lista)
            {
                // This relies on the ascending order, so a rising year always means a new, unseen
                // year.
                if (nodeAno == null || m.Year > nodeAno.Ano)
                {
                    nodeAno = new ArvoreDePrescricoesDeMedicamentosParaRacoesDTO.NodeAno
                    {
                        Ano = m.Year,
                        Meses = new List<ArvoreDePrescricoesDeMedicamentosParaRacoesDTO.NodeMes>()
                    };
                    arvore.Anos.Add(nodeAno);
                    // Resets the month cursor for the new year. Without this, month 3 of the new
                    // year would be compared against month 12 of the previous year and skipped.
                    nodeMes = null;
                }

                if (nodeMes == null || m.Month > nodeMes.Mes)
                {
                    nodeMes = new ArvoreDePrescricoesDeMedicamentosParaRacoesDTO.NodeMes
                    {
                        Ano = m.Year,
                        Mes = m.Month
                    };

                    nodeAno.Meses.Add(nodeMes);
                }
            }

            return arvore;
        }

        /// <summary>
        /// Filters by the emission year and month of mesEAno, then inner-joins the feed stock item
        /// for its name, so a prescription whose IdRacao has no stock item is omitted. Ordering by
        /// IdPrescricao after the date keeps rows with equal dates in a fixed order.
        /// </summary>
        public List<SumarioDePrescricaoDeMedicamentosParaRacoesDTO> ListaSumarios(MesEAnoDTO mesEAno)
        {
            var query = from prescricao in Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>()
                    .Where(p => p.DataDeEmissao.Year == mesEAno.Ano && p.DataDeEmissao.Month == mesEAno.Mes)
                        join racao in Db.GetTable<ItemDeEstoqueEntity>() on prescricao.IdRacao equals racao.Id

                        select new SumarioDePrescricaoDeMedicamentosParaRacoesDTO
                        {
                            IdPrescricao = prescricao.Id,
                            DataDeEmissao = prescricao.DataDeEmissao,
                            NomeDaRacao = racao.Nome
                        };

            return query
                .OrderBy(o => o.DataDeEmissao)
                .ThenBy(o => o.IdPrescricao)
                .ToList();
        }
        /// <summary>
        /// Returns null when no prescription has the id. Otherwise it runs three further queries
        /// and attaches the medicines, attachments and dosages, each ordered by its own id, to the
        /// same DTO.
        /// </summary>
        public PrescricaoDeMedicamentosParaRacaoDTO ConsultaPrescricao(int idPrescricao)
        {
            var consulta = QueryPrescricoes
                            .Where(p => p.Id == idPrescricao);

            var prescricao = consulta.FirstOrDefault();

            if (prescricao == null) return null;

            var consultaMedicamentos =
                QueryMedicamentosPrescritos
                    .Where(m => m.IdPrescricao == prescricao.Id)
                    .OrderBy(m => m.Id);

            prescricao.MedicamentosPrescritos = consultaMedicamentos.ToList();

            var consultaAnexos =
                QueryAnexos
                    .Where(a => a.IdOrigem == prescricao.Id)
                    .OrderBy(a => a.Id);

            prescricao.Anexos = consultaAnexos.ToList();

            var consultaDosagens =
                QueryDosagens
                    .Where(d => d.IdPrescricao == prescricao.Id)
                    .OrderBy(d => d.IdDosagem);

            prescricao.Dosagens = consultaDosagens.ToList();

            return prescricao;
        }

        /// <summary>
        /// Counts how often each dose was prescribed for the medicine since the cutoff and returns
        /// the most frequent dose, or 0 when there are no prescriptions. For example, recent doses
        /// 5, 5 and 10 return 5. When two doses share the top count, the query does not fix which
        /// one is returned.
        /// </summary>
        public decimal ConsultaDoseModalDeMedicamento(int idMedicamento)
        {
            // The cutoff is 180 days before today, which is not exactly six calendar months.
            var dataMinima = DateTime.Today.AddDays(-6 * 30);

            var query = from m in Db.GetTable<MedicamentoPrescritoParaRacaoEntity>()
                        join p in Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>()
                            on m.IdPrescricao equals p.Id
                        where m.IdMedicamento == idMedicamento && p.DataDeEmissao >= dataMinima
                        select new { DoseMgPorKgPV = m.DoseMgPorKgPV, Prescricao = p, Medicamento = m };

            var consulta = from g in query
                           group g by g.DoseMgPorKgPV
                           into grupo
                           select new { Dose = grupo.Key, Frequencia = grupo.Count() };

            var consulta1 = consulta.OrderByDescending(g => g.Frequencia);

            var doseComMaiorFrequencia = consulta1.FirstOrDefault();

            if (doseComMaiorFrequencia == null) return 0;

            return doseComMaiorFrequencia.Dose;
        }

        /// <summary>
        /// This is the batch form of ConsultaDoseModalDeMedicamento. The dose and frequency
        /// grouping runs in the database, using Contains as the id filter. The top dose per
        /// medicine is then picked in memory. Medicines with no prescription since the cutoff get
        /// no entry in the result.
        /// </summary>
        public List<DoseModal> ListaDosesModaisDeMedicamentos(IEnumerable<int> idsMedicamentos)
        {
            var dataMinima = DateTime.Today.AddDays(-6 * 30);

            var query = from m in Db.GetTable<MedicamentoPrescritoParaRacaoEntity>()
                        join p in Db.GetTable<PrescricaoDeMedicamentosParaRacaoEntity>()
                            on m.IdPrescricao equals p.Id
                        where idsMedicamentos.Contains(m.IdMedicamento) && p.DataDeEmissao >= dataMinima
                        select new { m.IdMedicamento, m.DoseMgPorKgPV };

            var consulta = from g in query
                           group g by new { g.IdMedicamento, g.DoseMgPorKgPV }
                            into grupo
                           select new { grupo.Key.IdMedicamento, grupo.Key.DoseMgPorKgPV, Frequencia = grupo.Count() };

            // Materializes the grouped counts and buckets them by medicine, so each lookup group
            // lists every distinct dose of one medicine.
            var lookup = consulta.ToLookup(f => f.IdMedicamento);


            var lista = new List<DoseModal>();

            foreach (var grupo in lookup)
            {
                // First cannot throw here, because every lookup group holds at least one row.
                var mf = grupo.OrderByDescending(f => f.Frequencia).First();

                var doseModal = new DoseModal
                {
                    Dose = mf.DoseMgPorKgPV,
                    IdMedicamento = grupo.Key
                };

                lista.Add(doseModal);
            }

            return lista;
        }

        /// <summary>
        /// Builds one prefilled prescription line for each medicine item of the feed's current
        /// formula, in formula order. It throws when there is no current formula or when the
        /// formula's ingredient total is zero.
        /// </summary>
        public List<MedicamentoPrescritoDTO> ListaMedicamentosAPrescrever(int idRacao)
        {
            var formula = repositorio.FormulasDeRacoes.ConsultaFormulaVigente(idRacao);

            if (formula == null)
                throw new Exception("Não há uma fórmula vigente para o produto!");

            formula.Repositorio = repositorio;

            // This check guards the division in InclusaoKgPorTon below.
            if (formula.QuantidadeTotalDeIngredientes == 0)
                throw new Exception("A fórmula vigente do produto não possui ingredientes!");

            // This is a deferred sequence, enumerated when ListaDosesModaisDeMedicamentos builds
            // its query.
            var idsMedicamentos = formula.Itens
                .Where(m => m.ItemDeEstoque.IsMedicamento)
                .Select(m => m.ItemDeEstoque.Id);

            // Keys are unique because the doses come from lookup groups, so ToDictionary does not
            // meet duplicates.
            var dosesModais = ListaDosesModaisDeMedicamentos(idsMedicamentos)
                .ToDictionary(d => d.IdMedicamento);

            // Only medicine items advance the counter, so the first medicine gets Sequencia 1 even
            // when non-medicine items come before it.
            var sequencia = 0;
            var lista = new List<MedicamentoPrescritoDTO>();

            foreach (var item in formula.Itens)
            {
                if (!item.ItemDeEstoque.IsMedicamento) continue;

                // When the medicine had no prescription since the cutoff, dose stays null and the
                // dose is set to 0 below.
                dosesModais.TryGetValue(item.IdProduto, out DoseModal dose);

                // InclusaoKgPorTon scales the item's share of the total to a ton and rounds it to
                // four decimals. For example, quantity 2 of a total of 500 gives 2 / 500 * 1000 =
                // 4.0000.
                var medicamentoPrescrito = new MedicamentoPrescritoDTO
                {
                    DoseMgPorKgPV = dose?.Dose ?? 0,
                    InclusaoKgPorTon = decimal.Round(item.Quantidade / formula.QuantidadeTotalDeIngredientes * 1000, 4),
                    Medicamento = new ItemDeEstoqueDTO
                    {
                        Id = item.IdProduto,
                        Nome = item.ItemDeEstoque.Nome
                    },
                    Sequencia = ++sequencia
                };

                lista.Add(medicamentoPrescrito);
            }

            return lista;
        }
    }
}
