/*
 * Prepares the sending of chosen service invoices by e-mail. It loads the invoices with their
 * company and customer, then groups them into one entry per customer, each holding that customer's
 * invoices and an empty attachment list. Finally it looks up the company's "Nota fiscal de
 * serviços" template and the e-mail account that template names.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class EnvioDeNotasFiscaisDeServicosPorEmailReader : BasicReader
    {
        /// <summary>
        /// The service invoices to send by e-mail, grouped by customer (recipients = the customer's
        /// registered e-mail), with the company's e-mail template for service invoices and the
        /// account that template sends through. The company is that of the first invoice.
        /// </summary>
        public EnvioDeNotasFiscaisDeServicosPorEmailDTO ListaNotas(IEnumerable<int> idsNotas)
        {
            // Enumerates idsNotas once, into a list the query can test membership against.
            var ids = idsNotas.ToList();

            // Inner joins, so an id with no invoice, company or customer row simply yields
            // nothing. Rows are sorted by customer name, then invoice number. GroupBy in memory
            // keeps this order, both for the customers and for the invoices inside each customer.
            var notas = (from nota in Db.GetTable<NotaFiscalDeServicosEntity>()
                         join empresa in Db.GetTable<EmpresaEntity>() on nota.IdEmpresa equals empresa.Id
                         join cliente in Db.GetTable<ClienteFornecedorEntity>() on nota.IdCliente equals cliente.Id
                         where ids.Contains(nota.Id)
                         orderby cliente.Nome, nota.NumeroDaNota
                         select new
                         {
                             nota.IdEmpresa,
                             NomeDaEmpresa = empresa.Nome,
                             nota.IdCliente,
                             NomeDoCliente = cliente.Nome,
                             cliente.Email,
                             Nota = new EnvioDeNotasFiscaisDeServicosPorEmailDTO.Nota
                             {
                                 IdNota = nota.Id,
                                 NumeroDaNota = nota.NumeroDaNota,
                                 DataDeEmissao = (DateTime?)nota.DataDeEmissao,
                                 CodigoDeVerificacao = nota.CodigoDeVerificacao,
                                 CnpjDaEmpresa = empresa.CnpjCpf,
                                 DataDeVencimento = nota.DataDeVencimento,
                                 ValorTotalLiquido = nota.ValorTotalLiquido
                             }
                         }).ToList();

            // The group key includes the e-mail, which becomes Destinatarios as-is. Arquivos
            // starts empty.
            var dto = new EnvioDeNotasFiscaisDeServicosPorEmailDTO
            {
                Clientes = notas.GroupBy(n => new { n.IdCliente, n.NomeDoCliente, n.Email })
                    .Select(g => new EnvioDeNotasFiscaisDeServicosPorEmailDTO.Cliente
                    {
                        IdCliente = g.Key.IdCliente,
                        NomeDoCliente = g.Key.NomeDoCliente,
                        Destinatarios = g.Key.Email,
                        Notas = g.Select(n => n.Nota).ToList(),
                        Arquivos = new List<string>()
                    }).ToList()
            };

            // With no matching invoice, the DTO goes back with an empty Clientes list and no
            // company, template or account.
            var primeira = notas.FirstOrDefault();
            if (primeira == null) return dto;

            // The company comes from the first row in customer-name order. Rows of other companies
            // stay listed under their customers but do not change these fields.
            dto.IdEmpresa = primeira.IdEmpresa;
            dto.NomeDaEmpresa = primeira.NomeDaEmpresa;
            // The template is looked up by its fixed name for that company.
            dto.ModeloDeEmail = new ModeloDeEmailReader().ConsultaModelo("Nota fiscal de serviços", dto.IdEmpresa);
            // When the company has no such template, ContaDeEmail is left unset.
            if (dto.ModeloDeEmail != null)
                dto.ContaDeEmail = new ContaDeEmailReader().ConsultaConta(dto.ModeloDeEmail.IdConta);
            return dto;
        }
    }
}
