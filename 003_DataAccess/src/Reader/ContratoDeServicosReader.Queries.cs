using System.Linq;
using DataAccess.DBView;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public partial class ContratoDeServicosReader
    {
        private IQueryable<ContratoDeServicosDTO> QueryContratos
        {
            get
            {
                return from contrato in Db.GetTable<ContratoDeServicosDBView>()
                       select new ContratoDeServicosDTO
                       {
                           Id = contrato.Id,
                           TimeStamp = contrato.TimeStamp,
                           DataContratacao = contrato.DataContratacao,
                           IdEmpresa = contrato.IdEmpresa,
                           IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio,
                           IdCliente = contrato.IdCliente,
                           IdRepresentante = contrato.IdRepresentante,
                           NumeroContrato = contrato.NumeroContrato,
                           DataInicio = contrato.DataInicio,
                           DataTermino = contrato.DataTermino,
                           Ativo = contrato.Ativo,
                           NomeDoProjeto = contrato.NomeDoProjeto,
                           SituacaoDoProjeto = contrato.SituacaoDoProjeto,
                           NomeDoIndiceDeReajuste = contrato.NomeDoIndiceDeReajuste,
                           DataDoUltimoReajuste = contrato.DataDoUltimoReajuste,
                           FormaDeCobranca = contrato.FormaDeCobranca,
                           Observacao = contrato.Observacao,
                           NomeDoCliente = contrato.NomeDoCliente,
                           NomeDaUnidadeDeNegocio = contrato.NomeDaUnidadeDeNegocio,
                           NomeDoRepresentante = contrato.NomeDoRepresentante,
                           NomeDaEmpresa = contrato.NomeDaEmpresa,
                           ValorFaturado = contrato.ValorFaturado,
                           ValorRecebido = contrato.ValorRecebido
                       };
            }
        }

        /// <summary>
        /// Items in the order they were entered. The payer's name is set before its id, as the
        /// item requires.
        /// </summary>
        private IQueryable<ContratoDeServicosDTO.ItemDTO> QueryItens
        {
            get
            {
                return from item in Db.GetTable<ItemDeContratoDeServicosDBView>()
                       orderby item.Id
                       select new ContratoDeServicosDTO.ItemDTO
                       {
                           Id = item.Id,
                           TimeStamp = item.TimeStamp,
                           IdContrato = item.IdContrato,
                           IdServico = item.IdServico,
                           NomeDoServico = item.NomeDoServico,
                           DescricaoParaNF = item.DescricaoParaNF,
                           FormaDeRemuneracao = item.FormaDeRemuneracao,
                           ValorTotal = item.ValorTotal,
                           DiaDeVencimento = item.DiaDeVencimento,
                           VencimentoPrimeiraFatura = item.VencimentoPrimeiraFatura,
                           Comissao = item.Comissao,
                           NomeDoSacado = item.NomeDoSacado,
                           IdSacado = item.IdSacado,
                           IdContaDeReceita = item.IdContaDeReceita,
                           NomeDaContaDeReceita = item.NomeDaContaDeReceita,
                           IdUnidadeDeMedida = item.IdUnidadeDeMedida,
                           AbreviaturaDaUnidadeDeMedida = item.AbreviaturaDaUnidadeDeMedida,
                           NomeDoProjeto = item.NomeDoProjeto,
                           NumeroContrato = item.NumeroContrato
                       };
            }
        }

        private IQueryable<ContratoDeServicosDTO.ParcelaDTO> QueryParcelas
        {
            get
            {
                return from parcela in Db.GetTable<ParcelaDeContratoDeServicosDBView>()
                       orderby parcela.DataDeVencimento, parcela.Id
                       select new ContratoDeServicosDTO.ParcelaDTO
                       {
                           Id = parcela.Id,
                           TimeStamp = parcela.TimeStamp,
                           IdItem = parcela.IdItem,
                           DataDeVencimento = parcela.DataDeVencimento,
                           Situacao = parcela.Situacao,
                           NumeroDaNotaFiscal = parcela.NumeroDaNotaFiscal,
                           Valor = parcela.Valor,
                           IdSacado = parcela.IdSacado,
                           NomeDoSacado = parcela.NomeDoSacado
                       };
            }
        }
    }
}
