using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Files attached to a fleet work order (origin "Ordem de Serviço DORNEVO"), found by the
    /// customer's CNPJ and the order number; the caller fills the download address.
    /// </summary>
    public class ArquivoDeOrdemDeServicoFrotasReader : BasicReader
    {
        public List<ArquivoDeOrdemDeServicoFrotasDTO> ListaArquivos(string cnpjDoCliente, int numeroDaOS)
        {
            var arquivos = (from arquivo in Db.GetTable<ArquivoEntity>()
                            join ordem in Db.GetTable<OrdemDeServicoFrotasEntity>() on arquivo.IdOrigem equals ordem.Id
                            join cliente in Db.GetTable<ClienteFornecedorEntity>() on ordem.IdCliente equals cliente.Id
                            where arquivo.Origem == "Ordem de Serviço DORNEVO" && ordem.Numero == numeroDaOS && cliente.Cnpj == cnpjDoCliente
                            orderby arquivo.Id
                            select new { arquivo.Id, arquivo.Nome, arquivo.Tamanho }).ToList();

            return arquivos.Select(a => new ArquivoDeOrdemDeServicoFrotasDTO
            {
                Id = a.Id,
                Nome = a.Nome,
                Tamanho = a.Tamanho < 1024 ? a.Tamanho + " B" : (a.Tamanho / 1024m).ToString("0.#") + " KB"
            }).ToList();
        }
    }
}
