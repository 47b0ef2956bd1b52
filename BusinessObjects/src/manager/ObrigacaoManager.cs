/*
 * Prepares an obligation's client list for editing and saves it. Existing client links are marked
 * Selecionado, and each active client without a link is added as a NEW row with a formatted
 * document number. The list is then sorted by client name. Saving writes the obligation first,
 * then its links with the obligation's Id.
 */
using System.ComponentModel;
using System.Linq;
using DataAccess.DAO;
using DataAccess.Reader;
using DataTransfer.DTO;
using Domain.entity;
using Infra.TypeExtension;

namespace BusinessObjects.manager
{
    public class ObrigacaoManager
    {
        public Obrigacao Consulta(int idObrigacao)
        {
            var obrigacao = new ObrigacaoDAO().Consulta(idObrigacao);
            if (obrigacao == null)
                throw new System.Exception("O cadastro da obrigação não foi encontrado!");
            var obrigacoesClientes = new ClienteObrigacaoDAO().Lista(idObrigacao);
            obrigacao.ClienteObrigacoes = new BindingList<ClienteObrigacao>(obrigacoesClientes);
            var clientes = new ClienteFornecedorReader()
                .ListaClientes()
                .Where(c => c.Ativo)
                .OrderBy(c => c.Nome)
                .ToList();

            // Only active clients are matched or added. Links to clients outside that set stay in
            // the list with whatever Selecionado value the DAO returned.
            foreach (var cliente in clientes)
            {
                var obrigacaoCliente = obrigacao
                    .ClienteObrigacoes
                    .FirstOrDefault(co => co.IdCliente == cliente.Id);

                if (obrigacaoCliente != null)
                {
                    obrigacaoCliente.Selecionado = true;
                    continue;
                }

                // Legal entities get the CNPJ mask and individuals the CPF mask.
                var cnpjCpf = cliente.Juridica ? cliente.Cnpj.Formatted("##.###.###/####-##") : cliente.Cpf.Formatted("###.###.###-##");

                obrigacao
                    .ClienteObrigacoes
                    .Add(new ClienteObrigacao
                    {
                        IdCliente = cliente.Id,
                        NomeDoCliente = cliente.Nome,
                        CnpjCpfDoCliente = cnpjCpf,
                        Email = cliente.Email,
                        State = Infra.Type.State.NEW
                    });
            }

            // Re-sorting is needed because new rows were appended after the DAO's existing rows.
            obrigacao.ClienteObrigacoes = new BindingList<ClienteObrigacao>(obrigacao.ClienteObrigacoes.OrderBy(c => c.NomeDoCliente).ToList());

            return obrigacao;
        }

        public Obrigacao SalvaObrigacoes(Obrigacao obrigacao)
        {
            new ObrigacaoDAO().Salva(obrigacao);
            new ClienteObrigacaoDAO().Salva(obrigacao.ClienteObrigacoes, obrigacao.Id);

            return obrigacao;
        }
    }
}
