/*
 * Models a payment authorization: a set of items, each tying one bill to an authorized amount,
 * paid from one checking account. The account, the bills and their suppliers are loaded lazily
 * through the base class's repositorio and cached in fields. Setters that change an id drop the
 * matching cache and call Changed for every derived list that depends on it. Each item subscribes
 * to the authorization's PropertyChanged so it can copy the authorization's Id and Repositorio.
 * Atualiza copies a DTO onto the object, and GeraArquivoDeRemessa builds a remittance from the
 * items and serializes it in the format of the account's bank.
 */
using DataTransfer.DTO;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Domain.Financeiro
{
    /// <summary>
    /// Derived lists are recomputed on every read, while the account, bills and suppliers are
    /// fetched once and then served from the fields below.
    /// </summary>
    public class AutorizacaoDePagamentoBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DateTime dataDeReferencia = System.DateTime.MinValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int idContaCorrente = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool pagamentoAutorizado = false;
        /// <summary>
        /// Caches behind ContaCorrente, ContasAPagar and Fornecedores; null means the value has not
        /// been loaded yet.
        /// </summary>
        ContaCorrenteBO contaCorrente;
        List<ContaAPagarBO> contasAPagar;
        List<ClienteFornecedorBO> fornecedores;

        /// <summary>
        /// The list object is created once and never replaced; Atualiza clears and refills this
        /// same instance.
        /// </summary>
        public List<AutorizacaoDePagamentoBO.Item> Itens { get; } = new List<AutorizacaoDePagamentoBO.Item>();
        public DateTime DataDeReferencia
        {
            get => dataDeReferencia;
            set
            {
                if (DateTime.Equals(dataDeReferencia, value)) return;
                dataDeReferencia = value;
                Changed(PropertyNames.DataDeReferencia);
            }
        }
        public int IdContaCorrente
        {
            get
            {
                return idContaCorrente;
            }
            set
            {
                if (idContaCorrente == value) return;
                idContaCorrente = value;
                // Clearing the cached account makes the next ContaCorrente read load the new
                // account. The four bank-split lists are notified because they compare items
                // against that account's bank code.
                contaCorrente = null;
                Changed(PropertyNames.ContaCorrente);
                Changed(PropertyNames.DepositosEmContaCorrenteDoProprioBanco);
                Changed(PropertyNames.DepositosEmContaCorrenteDeOutrosBancos);
                Changed(PropertyNames.TitulosEmCobrancaNoProprioBanco);
                Changed(PropertyNames.TitulosEmCobrancaEmOutrosBancos);
                Changed(PropertyNames.IdContaCorrente);
            }
        }
        public bool PagamentoAutorizado
        {
            get => pagamentoAutorizado;
            set
            {
                if (pagamentoAutorizado == value) return;
                pagamentoAutorizado = value;
                Changed(PropertyNames.PagamentoAutorizado);
            }
        }

        /// <summary>
        /// An authorization with no items gives 0.
        /// </summary>
        public decimal ValorAutorizado => Itens.Sum(i => i.ValorAutorizado);

        public List<int> IdsContasAPagar => Itens == null ? new List<int>() : Itens.Select(i => i.IdContaAPagar).ToList();

        public List<AutorizacaoDePagamentoBO.Item> DepositosEmContaCorrente => Itens.Where(i => i.IsDepositoEmContaCorrente).ToList();

        /// <summary>
        /// Reading this loads ContaCorrente, which throws if the account does not exist. For
        /// example, with an account bank code of 001, an item whose receiving bank code is 001
        /// lands here and one with 237 lands in the other-banks list.
        /// </summary>
        public List<AutorizacaoDePagamentoBO.Item> DepositosEmContaCorrenteDoProprioBanco => DepositosEmContaCorrente.Where(item => item.CodigoDoBancoRecebedor == ContaCorrente.Banco.Codigo).ToList();

        public List<AutorizacaoDePagamentoBO.Item> DepositosEmContaCorrenteDeOutrosBancos => DepositosEmContaCorrente.Where(item => item.CodigoDoBancoRecebedor != ContaCorrente.Banco.Codigo).ToList();

        /// <summary>
        /// Reaching the supplier goes through each item's ContaAPagar, which may load the bill from
        /// the repository.
        /// </summary>
        public List<Item> TransferenciasPixComChave => Itens.Where(i => i.IsTransferenciaPix && !String.IsNullOrWhiteSpace(i.ContaAPagar.Fornecedor.DadosPix?.Chave)).ToList();

        /// <summary>
        /// A Pix item whose supplier has no key counts here only if the supplier's first checking
        /// account has a number. A Pix item with neither a key nor an account number appears in
        /// neither Pix list.
        /// </summary>
        public List<Item> TransferenciasPixSemChave => Itens.Where(i => i.IsTransferenciaPix && String.IsNullOrWhiteSpace(i.ContaAPagar.Fornecedor.DadosPix?.Chave) && i.ContaAPagar.Fornecedor.ContasCorrentes?.FirstOrDefault()?.Numero != null).ToList();

        public List<AutorizacaoDePagamentoBO.Item> TitulosEmCobranca => Itens.Where(i => i.IsTituloEmCobranca).ToList();

        public List<AutorizacaoDePagamentoBO.Item> TitulosEmCobrancaNoProprioBanco => TitulosEmCobranca.Where(item => item.CodigoDoBancoRecebedor == ContaCorrente.Banco.Codigo).ToList();

        /// <summary>
        /// Items whose receiving bank code is null, from an empty barcode, fall into this list
        /// because null never equals the account's code.
        /// </summary>
        public List<AutorizacaoDePagamentoBO.Item> TitulosEmCobrancaEmOutrosBancos => TitulosEmCobranca.Where(item => item.CodigoDoBancoRecebedor != ContaCorrente.Banco.Codigo).ToList();

        /// <summary>
        /// Loads the account on first read and throws if it is not found. It passes the repository
        /// on to the loaded object so that object can load its own related data.
        /// </summary>
        public ContaCorrenteBO ContaCorrente
        {
            get
            {
                if (contaCorrente != null) return contaCorrente;

                contaCorrente = repositorio.ContasCorrentes.ConsultaConta(idContaCorrente);
                if (contaCorrente == null) throw new Exception(string.Format("Conta corrente {0} não encontrada!", idContaCorrente));
                contaCorrente.Repositorio = repositorio;
                return contaCorrente;
            }
        }
        public List<ContaAPagarBO> ContasAPagar
        {
            get
            {
                if (contasAPagar != null) return contasAPagar;

                // All bills are fetched in one call. If fewer bills come back than there are item
                // ids, the whole load fails instead of returning a partial list.
                contasAPagar = repositorio.ContasAPagar.Lista(IdsContasAPagar);
                if (contasAPagar.Count < IdsContasAPagar.Count) throw new Exception(string.Format("Uma ou mais contas a pagar a autorização {0} não foram encontradas!", Id));
                repositorio.Associa(contasAPagar);
                return contasAPagar;
            }
        }
        public List<ClienteFornecedorBO> Fornecedores
        {
            get
            {
                if (fornecedores != null) return fornecedores;

                // Reading ContasAPagar here loads the bills first if needed. Each supplier is
                // requested once, even when it has several bills.
                List<int> idsFornecedores = ContasAPagar.Select(c => c.IdFornecedor).Distinct().ToList();
                fornecedores = repositorio.ClientesFornecedores.ListaClientesFornecedores(idsFornecedores);
                repositorio.Associa(fornecedores);
                return fornecedores;
            }
        }
        /// <summary>
        /// Stamps the item with this authorization's Id and repository, then hooks it to
        /// PropertyChanged so later changes to either reach the item. Adding the same item twice
        /// adds it twice and subscribes it twice.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            Itens.Add(item);
            item.IdAutorizacao = Id;
            item.Repositorio = repositorio;
            PropertyChanged += item.AutorizacaoChanged;
        }
        public void AdicionaItens(IEnumerable<AutorizacaoDePagamentoBO.Item> itens)
        {
            foreach (var item in itens)
                AdicionaItem(item);
        }
        public void Atualiza(AutorizacaoDePagamentoDTO autorizacaoDTO)
        {
            // Each setter calls Changed only when its value really changes. A new account id also
            // drops the cached account.
            DataDeReferencia = autorizacaoDTO.DataDeReferencia;
            IdContaCorrente = autorizacaoDTO.IdContaCorrente;
            PagamentoAutorizado = autorizacaoDTO.PagamentoAutorizado;
            TimeStamp = autorizacaoDTO.TimeStamp;
            // Existing items are matched by Id and reused so their cached bills survive the
            // update. Unsaved items (Id 0) are never matched, and for a repeated Id the first
            // item is kept.
            Dictionary<int, AutorizacaoDePagamentoBO.Item> itensExistentes = Itens.Where(i => i.Id != 0).GroupBy(i => i.Id).ToDictionary(g => g.Key, g => g.First());

            Itens.Clear();
            foreach (AutorizacaoDePagamentoDTO.Item itemDTO in autorizacaoDTO.Itens)
            {
                AutorizacaoDePagamentoBO.Item item = itensExistentes.ContainsKey(itemDTO.Id) ? itensExistentes[itemDTO.Id] : new AutorizacaoDePagamentoBO.Item();
                // On a reused item, setting a different IdContaAPagar drops its cached bill, so
                // the cache survives only when the bill stays the same.
                item.Id = itemDTO.Id;
                item.IdContaAPagar = itemDTO.IdContaAPagar;
                item.ValorAutorizado = itemDTO.ValorAutorizado;
                // AdicionaItem also overwrites IdAutorizacao and Repositorio with this
                // authorization's values.
                AdicionaItem(item);
            }
        }
        /// <summary>
        /// Unsubscribes first so the removed item stops following this authorization.
        /// </summary>
        public void RemoveItem(Item item)
        {
            PropertyChanged -= item.AutorizacaoChanged;
            Itens.Remove(item);
        }
        /// <summary>
        /// Authorizing only works from the unauthorized state; a second call throws instead of
        /// silently doing nothing.
        /// </summary>
        public void AutorizaPagamento()
        {
            if (PagamentoAutorizado) throw new Exception("Pagamento já autorizado!");
            PagamentoAutorizado = true;
        }
        /// <summary>
        /// Mirrors AutorizaPagamento: revoking an authorization that is not in place throws.
        /// </summary>
        public void RevogaAutorizacaoDePagamento()
        {
            if (!PagamentoAutorizado) throw new Exception("O pagamento não está autorizado!");
            PagamentoAutorizado = false;
        }
        public string GeraArquivoDeRemessa()
        {
            // Bills and banks are put into the repository pools before the builder runs.
            repositorio.ContasAPagar.CarregaPool(IdsContasAPagar);
            repositorio.Bancos.CriaPool();
            RemessaDePagamentosDTO dto = new RemessaDePagamentosBuilder(repositorio).BuildRemessa(ContaCorrente, this);
            // The serializer is chosen by the account's bank code. A code with no entry in the
            // bank list throws with the bank's name.
            Constants.VO.BancoVO banco = Constants.Constants.Bancos.Banco(ContaCorrente.Banco.Codigo);
            if (banco == null) throw new Exception("Ainda não há suporte a geração de arquivos de pagamentos para " + ContaCorrente.Banco.Nome + "!");
            if (banco == Constants.Constants.Bancos.Itau) return new RemessaDePagamentosItauSerializer().Serializa(dto);
            if (banco == Constants.Constants.Bancos.BancoDoBrasil) return new RemessaDePagamentosBBSerializer().Serializa(dto);
            if (banco == Constants.Constants.Bancos.Bradesco) return new RemessaDePagamentosBradescoSerializer().Serializa(dto);
            // A bank found in the list but with no serializer below gets an empty string rather
            // than an error.
            return string.Empty;
        }

        /// <summary>
        /// One line of the authorization: the bill being paid and the amount authorized for it. Its
        /// bill is loaded lazily in the same way as the parent's data.
        /// </summary>
        public class Item : BasicBO
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int idAutorizacao = 0;
            private int idContaAPagar = 0;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal valorAutorizado = 0M;
            ContaAPagarBO contaAPagar;

            public int IdAutorizacao
            {
                get => idAutorizacao;
                set
                {
                    if (idAutorizacao == value) return;
                    idAutorizacao = value;
                    Changed(PropertyNames.IdAutorizacao);
                }
            }
            public int IdContaAPagar
            {
                get
                {
                    return idContaAPagar;
                }
                set
                {
                    if (idContaAPagar == value) return;
                    idContaAPagar = value;
                    // Drops the cached bill and notifies the flags and bank code derived from it,
                    // so listeners re-read them from the new bill.
                    contaAPagar = null;
                    Changed(PropertyNames.ContaAPagar);
                    Changed(PropertyNames.IsTituloEmCobranca);
                    Changed(PropertyNames.IsDepositoEmContaCorrente);
                    Changed(PropertyNames.CodigoDoBancoRecebedor);
                    Changed(PropertyNames.IsTransferenciaPix);
                    Changed(PropertyNames.IdContaAPagar);
                }
            }
            public decimal ValorAutorizado
            {
                get => valorAutorizado;
                set
                {
                    if (decimal.Equals(valorAutorizado, value)) return;
                    valorAutorizado = value;
                    Changed(PropertyNames.ValorAutorizado);
                }
            }
            public ContaAPagarBO ContaAPagar
            {
                get
                {
                    if (contaAPagar != null) return contaAPagar;

                    // Loads the bill on first read and throws if it is not found. The repository
                    // is passed on so the bill can load its supplier.
                    contaAPagar = repositorio.ContasAPagar.Consulta(idContaAPagar);
                    if (contaAPagar == null) throw new Exception(string.Format("Conta a pagar {0} não encontrada!", idContaAPagar));
                    contaAPagar.Repositorio = repositorio;
                    return contaAPagar;
                }
            }
            /// <summary>
            /// These flags use exact string matches on FormaDeCobranca. Any other value makes all
            /// three false, so the item shows up in none of the parent's deposit, Pix or title
            /// lists.
            /// </summary>
            public bool IsTituloEmCobranca => ContaAPagar.FormaDeCobranca == "Boleto" || ContaAPagar.FormaDeCobranca == "Boleto instr. cart.";
            public bool IsDepositoEmContaCorrente => ContaAPagar.FormaDeCobranca == "Depósito";
            public bool IsTransferenciaPix => ContaAPagar.FormaDeCobranca == "Pix";
            public string CodigoDoBancoRecebedor
            {
                get
                {
                    // For deposits, the bank is the one of the supplier's first checking account.
                    // First throws if the supplier has no accounts.
                    if (IsDepositoEmContaCorrente) return ContaAPagar.Fornecedor.ContasCorrentes.First().Banco.Codigo;
                    // For other payment types, the code is taken with Left(3) from the bill's
                    // barcode; a null or empty barcode yields null.
                    return string.IsNullOrEmpty(ContaAPagar.CodigoDeBarras) ? null : ContaAPagar.CodigoDeBarras.Left(3);
                }
            }
            /// <summary>
            /// Follows the parent authorization: when it reports Id or Repositorio, the item copies
            /// that value. Other property names are ignored, and any exception, including a sender
            /// that is not an authorization, is swallowed.
            /// </summary>
            public void AutorizacaoChanged(object sender, PropertyChangedEventArgs e)
            {
                try
                {
                    switch (e.PropertyName)
                    {
                        case "Id":
                            IdAutorizacao = (sender as AutorizacaoDePagamentoBO).Id;
                            break;
                        case "Repositorio":
                            Repositorio = (sender as AutorizacaoDePagamentoBO).Repositorio;
                            break;
                    }
                }
                catch {}
                
            }
        }
    }
}
