using DataTransfer.DTO;

namespace Domain.normalizer {

    public static class ContasAPagarVinculadasAContasAReceberNormalizer {

        /// <summary>
        /// Replaces the repeated names of each item by keys into the lookup lists of companies,
        /// clients, supplier names and supplier CNPJs, as the other normalizers do.
        /// </summary>
        public static void Normalize(this ContasAPagarVinculadasAContasAReceberDTO contas) {

            var normalizer = new Normalizer<ContasAPagarVinculadasAContasAReceberDTO.Item>(contas.Itens);
            contas.Empresas = normalizer.Normalize("NomeDaEmpresa", "NomeDaEmpresaKey");
            contas.Clientes = normalizer.Normalize("NomeDoCliente", "NomeDoClienteKey");
            contas.NomesDeFornecedores = normalizer.Normalize("NomeDoFornecedor", "NomeDoFornecedorKey");
            contas.CnpjsDeFornecedores = normalizer.Normalize("CnpjDoFornecedor", "CnpjDoFornecedorKey");
        }
    }
}
