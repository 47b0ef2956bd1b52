using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.entity;

namespace DataAccess.Reader
{
    /// <summary>
    /// The statement of a supplier advance account in a period: a first line with the balance
    /// before the period, then each movement by date with the running balance. Debits (advances
    /// paid) raise the balance and credits (advances settled) lower it.
    /// </summary>
    public class AdiantamentosAFornecedorReader : BasicReader
    {
        public AdiantamentosAFornecedorDTO Consulta(int idContaDeAdiantamento, BasicPeriodoDTO periodo)
        {
            var inicio = periodo.DataInicial.Date;
            var fim = periodo.DataFinal.Date;
            var adiantamentos = Db.GetTable<Adiantamento>().Where(a => a.IdContaDeAdiantamento == idContaDeAdiantamento);

            var saldo = adiantamentos.Where(a => a.Data < inicio)
                .Sum(a => (decimal?)(a.Natureza == "DEBITO" ? a.Valor : -a.Valor)) ?? 0m;
            var itens = new List<AdiantamentosAFornecedorDTO.Item>
            {
                new AdiantamentosAFornecedorDTO.Item { Historico = "SALDO ANTERIOR", Saldo = saldo }
            };
            var movimentos = adiantamentos.Where(a => a.Data >= inicio && a.Data <= fim)
                .OrderBy(a => a.Data).ThenBy(a => a.Id).ToList();
            foreach (var movimento in movimentos)
            {
                var isDebito = movimento.Natureza == "DEBITO";
                saldo += isDebito ? movimento.Valor : -movimento.Valor;
                itens.Add(new AdiantamentosAFornecedorDTO.Item
                {
                    Id = movimento.Id,
                    Data = movimento.Data,
                    NumeroDocumento = movimento.NumeroDocumento,
                    Tipo = movimento.Tipo,
                    Historico = movimento.Historico,
                    ValorDebito = isDebito ? movimento.Valor : null,
                    ValorCredito = isDebito ? null : movimento.Valor,
                    Saldo = saldo
                });
            }
            return new AdiantamentosAFornecedorDTO { Itens = itens };
        }
    }
}
