/*
 * Integration tests that run against the shared MariaDB test database. They write rows and then
 * check two readers whose queries filter by a business rule: grain sales contracts still open for
 * delivery, and reception weighings whose net weight is not yet fully covered by entry tickets.
 * Each test opens a unit of work without a session and writes in stages. Each SubmitChanges fills
 * generated ids that the next rows use as foreign keys. The test then queries and calls
 * FinalizeWork in finally, so the unit is closed even when an assertion fails.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataAccess.Entity;
using DataAccess.Reader;
using Xunit;

namespace Tests.DataAccess
{
    /// <summary>
    /// Sales and grain readers whose queries hold a rule, run on rows the tests wrote.
    /// </summary>
    [Collection("MariaDB")]
    public class VendasEGraosTests
    {
        /// <summary>
        /// Three contracts of 1000 each. C-1 is open with 300 invoiced, C-2 is open with all 1000
        /// invoiced, and C-3 is closed. Only C-1 should come back.
        /// </summary>
        [Fact]
        public void ContratosComEntregaAutorizadaSaoOsAbertosQueAindaTemVolumeAEntregar()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var ano = new AnoAgricolaEntity { AnoInicial = 2041, AnoFinal = 2042, AnoFormatado = "2041/2042", Ativo = true, DataInicial = new DateTime(2041, 7, 1), DataFinal = new DateTime(2042, 6, 30) };
                var empresa = new EmpresaEntity { Nome = "EMPRESA CONTRATOS DE GRAOS", Ativa = true };
                var cliente = new ClienteFornecedorEntity { Nome = "TRADING DE GRAOS", Juridica = true, IsCliente = true, Ativo = true };
                db.GetTable<AnoAgricolaEntity>().InsertOnSubmit(ano);
                db.GetTable<EmpresaEntity>().InsertOnSubmit(empresa);
                db.GetTable<ClienteFornecedorEntity>().InsertOnSubmit(cliente);
                // Saved first so that ano.Id, empresa.Id and cliente.Id hold database ids when the
                // contrato lambda reads them below.
                db.SubmitChanges();

                // The same stock item id is written on every contract and passed as the reader's
                // filter. No row for this item is written here.
                const int idSoja = 7401;
                Func<string, string, ContratoDeVendaDeGraosEntity> contrato = (numero, situacao) => new ContratoDeVendaDeGraosEntity
                {
                    IdAnoAgricola = ano.Id, IdEmpresa = empresa.Id, IdCliente = cliente.Id, IdItemDeEstoque = idSoja,
                    DataDoContrato = new DateTime(2041, 8, 1), Numero = numero, Situacao = situacao, VolumeNegociado = 1000
                };
                var comSaldo = contrato("C-1", "Aberto");
                var entregue = contrato("C-2", "Aberto");
                var encerrado = contrato("C-3", "Encerrado");
                db.GetTable<ContratoDeVendaDeGraosEntity>().InsertAllOnSubmit(new[] { comSaldo, entregue, encerrado });
                var nota = new NotaFiscalDeSaidaEntity
                {
                    IdEmpresa = empresa.Id, IdCliente = cliente.Id, NumeroNotaFiscal = "741", SerieNotaFiscal = "1",
                    DataDeEmissao = new DateTime(2041, 9, 1), DataDeSaida = new DateTime(2041, 9, 1)
                };
                db.GetTable<NotaFiscalDeSaidaEntity>().InsertOnSubmit(nota);
                // The invoice and the three contracts get their ids here, before the invoice items
                // that point to both are queued.
                db.SubmitChanges();
                db.GetTable<ItemDeNotaFiscalDeSaidaEntity>().InsertAllOnSubmit(new[]
                {
                    new ItemDeNotaFiscalDeSaidaEntity { IdNota = nota.Id, IdContratoDeVendaDeGraos = comSaldo.Id, Quantidade = 300m },
                    new ItemDeNotaFiscalDeSaidaEntity { IdNota = nota.Id, IdContratoDeVendaDeGraos = entregue.Id, Quantidade = 1000m }
                });
                db.SubmitChanges();

                // Filtered by item, customer and crop year, so rows from other tests in the shared
                // database don't match.
                var contratos = new ContratoDeVendaDeGraosReader().ListaContratosComEntregaAutorizada(idSoja, cliente.Id, ano.Id);

                Assert.Equal(comSaldo.Id, contratos.Single().IdContrato);
                // 300 is the quantity on C-1's invoice item, reported back as the contract's
                // volume in transit.
                Assert.Equal(300, contratos.Single().VolumeEmTransito);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }

        /// <summary>
        /// Both weighings net 1000. One is covered by a 400 ticket and the other by a 1000 ticket,
        /// so only the first has weight left to link.
        /// </summary>
        [Fact]
        public void PesagensDeRecepcaoComSaldoAVincularSaoAsQueOsDocumentosNaoCobremPorInteiro()
        {
            WorkingUnit.InitWithoutSession(BancoDeTestes.Nome);
            try
            {
                var db = WorkingUnit.GetDb();
                var balanca = new BalancaEntity { IdEmpresa = 1, Nome = "BALANCA DO SILO", Prefixo = "SIL", Ativa = true };
                db.GetTable<BalancaEntity>().InsertOnSubmit(balanca);
                // The scale is saved before the weighings because each weighing needs balanca.Id.
                db.SubmitChanges();
                // Each weighing nets 1000: 31000 on entry minus 30000 on exit.
                Func<int, PesagemEntity> pesagem = ticket => new PesagemEntity
                {
                    IdBalanca = balanca.Id, NumeroDoTicket = ticket, TipoDeMovimentacao = "Recepção",
                    PesoNaEntrada = 31000, PesoNaSaida = 30000, PesoLiquido = 1000, DataEHoraDaEmissaoDoTicket = new DateTime(2041, 3, 10)
                };
                var parcial = pesagem(1);
                var coberta = pesagem(2);
                db.GetTable<PesagemEntity>().InsertAllOnSubmit(new[] { parcial, coberta });
                // The weighings must have ids before the entry tickets that reference them are
                // built.
                db.SubmitChanges();
                Func<int, int, RomaneioDeEntradaEntity> romaneio = (idPesagem, peso) => new RomaneioDeEntradaEntity
                {
                    IdPesagem = idPesagem, PesoLiquido = peso, Safra = "VERAO",
                    DataDaEntrada = new DateTime(2041, 3, 10), HoraDaEntrada = new DateTime(2041, 3, 10, 8, 0, 0)
                };
                db.GetTable<RomaneioDeEntradaEntity>().InsertAllOnSubmit(new[] { romaneio(parcial.Id, 400), romaneio(coberta.Id, 1000) });
                db.SubmitChanges();

                // The database is shared, so the list is narrowed to the two weighings written
                // here before counting.
                var pesagens = new SumariosDePesagensReader().ListaPesagensDeRecepcaoComSaldoAVincular().Pesagens
                    .Where(p => p.IdPesagem == parcial.Id || p.IdPesagem == coberta.Id).ToList();

                Assert.Equal(parcial.Id, pesagens.Single().IdPesagem);
                // The 400 already linked is reported, which leaves 600 of the 1000 still to link.
                Assert.Equal(400m, pesagens.Single().PesoVinculadoEntrada);
            }
            finally
            {
                WorkingUnit.FinalizeWork();
            }
        }
    }
}
