/*
 * Holds a budget account tree up to four levels deep, with an index by Id that is built lazily.
 * Contas is the root list. Each Conta nests its children in its own Contas list and names its
 * parent through IdContaMae. ConsultaConta and ListaContasIrmas resolve ids through the index, and
 * ListaContasSubordinadas walks the tree recursively. AdicionaConta inserts an account into both
 * the tree and the index.
 */
using DataTransfer.DTO;
using PropertyChanged;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DataTransfer.Proxy
{
    public class HierarquiaDeContasDoBudgetDTO : DTOBase
    {
        /// <summary>
        /// Stays null until ContasDic is first read.
        /// </summary>
        Dictionary<int, Conta> contasDic;

        [DependsOn(nameof(Contas))]
        private Dictionary<int, Conta> ContasDic
        {
            // Builds the index on first read and reuses it afterwards, so replacing Contas later
            // does not rebuild it; AdicionaConta keeps it in step for accounts added through it.
            get
            {
                if (contasDic == null)
                {
                    montaDicionario();
                }
                return contasDic;
            }
        }

        public List<Conta> Contas { get; set; }

        /// <summary>
        /// Collects only level-four accounts; a null Contas list at any level is treated as empty,
        /// as in the index build.
        /// </summary>
        public List<Conta> ContasAnaliticas
        {
            get
            {
                var result = new List<Conta>();
                foreach (var conta1 in Contas)
                {
                    foreach (var conta2 in conta1.Contas ?? new List<Conta>())
                    {
                        foreach (var conta3 in conta2.Contas ?? new List<Conta>())
                        {
                            result.AddRange(conta3.Contas ?? new List<Conta>());
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns null for an id that is not indexed. The first call triggers the index build.
        /// </summary>
        public Conta ConsultaConta(int idConta) => ContasDic.ContainsKey(idConta) ? ContasDic[idConta] : null;

        /// <summary>
        /// Returns the list that holds the account, the account itself included. Example: account 7
        /// with IdContaMae 3 yields account 3's Contas. A top-level account yields the root list.
        /// An unknown id, or a parent missing from the index, yields null.
        /// </summary>
        public List<Conta> ListaContasIrmas(int idConta)
        {
            var contaEncapsulada = ConsultaConta(idConta);

            return contaEncapsulada == null
                ? null
                : !contaEncapsulada.IdContaMae.HasValue
                  ? Contas
                  : ConsultaConta(contaEncapsulada.IdContaMae.Value)?.Contas;
        }

        /// <summary>
        /// Collects descendants depth-first, each child followed by its own subtree, without the
        /// starting account. Example: A with children B (child D) and C gives [B, D, C]. A node
        /// with a null Contas list contributes nothing.
        /// </summary>
        public List<Conta> ListaContasSubordinadas(Conta conta)
        {
            var result = new List<Conta>();

            if (conta.Contas == null)
            {
                return result;
            }

            foreach (var filha in conta.Contas)
            {
                result.Add(filha);
                result.AddRange(ListaContasSubordinadas(filha));
            }

            return result;
        }

        /// <summary>
        /// Indexes only the first four levels, so deeper accounts are not found by ConsultaConta. A
        /// repeated Id makes Dictionary.Add throw ArgumentException.
        /// </summary>
        void montaDicionario()
        {
            contasDic = new Dictionary<int, Conta>();
            foreach (var contaNivel1 in Contas)
            {
                contasDic.Add(contaNivel1.Id, contaNivel1);
                if (contaNivel1.Contas == null)
                {
                    continue;
                }
                foreach (var contaNivel2 in contaNivel1.Contas)
                {
                    contasDic.Add(contaNivel2.Id, contaNivel2);
                    if (contaNivel2.Contas == null)
                    {
                        continue;
                    }
                    foreach (var contaNivel3 in contaNivel2.Contas)
                    {
                        contasDic.Add(contaNivel3.Id, contaNivel3);
                        if (contaNivel3.Contas == null)
                        {
                            continue;
                        }
                        foreach (var contaNivel4 in contaNivel3.Contas)
                        {
                            contasDic.Add(contaNivel4.Id, contaNivel4);
                        }
                    }
                }
            }
        }

        public void AdicionaConta(Conta contaMae, Conta conta)
        {
            // The index is read before the tree changes. If it were first built after the insert,
            // montaDicionario would already include the new account, and the Add below would throw
            // on the duplicate key.
            var indice = ContasDic;
            if (contaMae is null)
            {
                Contas.Add(conta);
            }
            else
            {
                contaMae.Contas.Add(conta);
            }
                
            // The index was built before the tree changed, so it does not yet hold the new
            // account.
            indice.Add(conta.Id, conta);
        }

        /// <summary>
        /// With EmitDefaultValue off, zero ints, a null IdContaMae and null strings or lists are
        /// left out of the serialized output. They come back as defaults on deserialization.
        /// </summary>
        [DataContract(Namespace = "", Name = "DC198")]
        public class Conta
        {
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public string Nome { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public int? IdContaMae { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public int Grau { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public int Ordem { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string Natureza { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public string BaseDeCalculo { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public string Competencia { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public List<Conta> Contas { get; set; }
        }
    }
}
