using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DataAccess.Reader
{
    public class NotaFiscalDeServicosReader : BasicReader
    {
        /// <summary>
        /// The company's service invoices issued in the month (cancelled ones included), by series
        /// and number, each with its customer and its taxes.
        /// </summary>
        public List<NotaFiscalDeServicosDTO> ListaNotas(int idEmpresa, int ano, int mes)
        {
            var inicio = new DateTime(ano, mes, 1);
            var fim = inicio.AddMonths(1);

            var notas = (from nota in Db.GetTable<NotaFiscalDeServicosEntity>()
                         join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                         where nota.IdEmpresa == idEmpresa && nota.DataDeEmissao >= inicio && nota.DataDeEmissao < fim
                         orderby nota.Serie, nota.NumeroDaNota
                         select new NotaFiscalDeServicosDTO
                         {
                             Id = nota.Id,
                             IdCfop = nota.IdCfop,
                             IdEmpresa = nota.IdEmpresa,
                             NomeDaEmpresa = empresa.Nome,
                             IdCliente = nota.IdCliente,
                             NomeDoCliente = cliente.Nome,
                             CnpjDoCliente = cliente.Cnpj,
                             CpfDoCliente = cliente.Cpf,
                             InscricaoEstadualDoCliente = cliente.InscricaoEstadual,
                             Serie = nota.Serie,
                             NumeroDaNota = nota.NumeroDaNota,
                             CodigoDeVerificacao = nota.CodigoDeVerificacao,
                             DataDeEmissao = nota.DataDeEmissao,
                             DataDeVencimento = nota.DataDeVencimento,
                             CondicoesDePagamento = nota.CondicoesDePagamento,
                             ValorTotalDosServicos = nota.ValorTotalDosServicos,
                             ValorImpostosRetidos = nota.ValorImpostosRetidos,
                             ValorTotalLiquido = nota.ValorTotalLiquido,
                             DataDoCancelamento = nota.DataDoCancelamento,
                             NumeroDoRPS = nota.NumeroDoRPS,
                             IdLoteDeRPS = nota.IdLoteDeRPS,
                             IdAnoAgricola = nota.IdAnoAgricola,
                             DiscriminacaoDosServicos = nota.DiscriminacaoDosServicos,
                             DataDeReferencia = nota.DataDeReferencia,
                             IdFatura = nota.IdFatura
                         }).ToList();

            var idsNotas = notas.Select(n => n.Id).ToList();
            var impostos = (from impostoDaNota in Db.GetTable<ImpostoDeNotaEntity>()
                            join imposto in Db.GetTable<ImpostoEntity>() on impostoDaNota.IdImposto equals imposto.Id
                            where impostoDaNota.TipoDeNota == "Serviços" && idsNotas.Contains(impostoDaNota.IdNota)
                            select new NotaFiscalDeServicosDTO.Imposto
                            {
                                Id = impostoDaNota.Id,
                                TimeStamp = impostoDaNota.TimeStamp,
                                TipoDeNota = impostoDaNota.TipoDeNota,
                                IdNota = impostoDaNota.IdNota,
                                IdImposto = impostoDaNota.IdImposto,
                                NomeDoImposto = imposto.Nome,
                                Aliquota = impostoDaNota.Aliquota,
                                PercentagemRetencao = impostoDaNota.PercentagemRetencao,
                                BaseDeCalculoDoImposto = impostoDaNota.BaseDeCalculoDoImposto,
                                BaseDeCalculoDaRetencao = impostoDaNota.BaseDeCalculoDaRetencao,
                                ValorDevido = impostoDaNota.ValorDevido,
                                ValorRetido = impostoDaNota.ValorRetido,
                                AliquotaFormacaoDePreco = impostoDaNota.AliquotaFormacaoDePreco,
                                ValorFormacaoDePreco = impostoDaNota.ValorFormacaoDePreco,
                                ValorMinimoRetencao = imposto.ValorMinimoRetencao
                            }).ToLookup(i => i.IdNota);

            foreach (var nota in notas)
                nota.Impostos = new BindingList<NotaFiscalDeServicosDTO.Imposto>(impostos[nota.Id].ToList());

            return notas;
        }
    }
}
