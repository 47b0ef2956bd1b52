/*
 * Builds ClassificacaoContabilDTO instances, each with an IdEmpresa and a list of Item entries
 * that carry a Valor and several Id fields. The simple overloads return exactly one item with only
 * the given fields set. The partida overloads copy the Id fields from
 * LancamentoContabilDTO.Partida entries. One overload rescales an existing classification to a new
 * total, splitting it by each item's share. The factory holds no state, so its methods can be
 * called in any order.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Infra;
using Constants;

namespace DataTransfer.Factory
{
    public class ClassificacaoContabilFactory
    {
        /// <summary>
        /// Leaves IdEmpresa unset and adds one default Item, so callers can index Itens[0] without
        /// a check; the partida overloads start from an empty list instead.
        /// </summary>
        public ClassificacaoContabilDTO Cria()
        {
            return new ClassificacaoContabilDTO()
            {
                Itens = new List<ClassificacaoContabilDTO.Item>()
                {
                    new ClassificacaoContabilDTO.Item()
                }
            };
        }

        public ClassificacaoContabilDTO Cria(int idEmpresa)
        {
            return new ClassificacaoContabilDTO()
            {
                IdEmpresa = idEmpresa,
                Itens = new List<ClassificacaoContabilDTO.Item>()
                {
                    new ClassificacaoContabilDTO.Item()
                }
            };
        }

        /// <summary>
        /// Overload resolution matters here: Cria(5) binds to Cria(int) and sets IdEmpresa, while
        /// Cria(5m) binds here and sets Valor.
        /// </summary>
        public ClassificacaoContabilDTO Cria(decimal valor)
        {
            return new ClassificacaoContabilDTO()
            {
                Itens = new List<ClassificacaoContabilDTO.Item>() { new ClassificacaoContabilDTO.Item() { Valor = valor } }
            };
        }

        public ClassificacaoContabilDTO CriaClassificacao(int idEmpresa, decimal valor)
        {
            return new ClassificacaoContabilDTO()
            {
                IdEmpresa = idEmpresa,
                Itens = new List<ClassificacaoContabilDTO.Item>() { new ClassificacaoContabilDTO.Item() { Valor = valor } }
            };
        }

        public ClassificacaoContabilDTO Cria(int idEmpresa, int? idImovelRural)
        {
            return new ClassificacaoContabilDTO()
            {
                IdEmpresa = idEmpresa,
                Itens = new List<ClassificacaoContabilDTO.Item>()
                {
                    new ClassificacaoContabilDTO.Item()
                    {
                        IdImovelRural = idImovelRural
                    }
                }
            };
        }

        public ClassificacaoContabilDTO Cria(int idEmpresa, int? idImovelRural, decimal valor)
        {
            return new ClassificacaoContabilDTO()
            {
                IdEmpresa = idEmpresa,
                Itens = new List<ClassificacaoContabilDTO.Item>()
                {
                    new ClassificacaoContabilDTO.Item()
                    {
                        IdImovelRural = idImovelRural,
                        Valor = valor
                    }
                }
            };
        }

        /// <summary>
        /// An int second argument selects this overload over the int? one, because the exact match
        /// beats the nullable conversion, so Cria(1, 7, 10m) sets IdContaContabil to 7; a null or
        /// int? argument selects the IdImovelRural overload.
        /// </summary>
        public ClassificacaoContabilDTO Cria(int idEmpresa, int idContaContabil, decimal valor)
        {
            return new ClassificacaoContabilDTO()
            {
                IdEmpresa = idEmpresa,
                Itens = new List<ClassificacaoContabilDTO.Item>()
                {
                    new ClassificacaoContabilDTO.Item()
                    {
                        IdContaContabil = idContaContabil,
                        Valor = valor
                    }
                }
            };
        }

        /// <summary>
        /// An empty sequence yields an empty Itens list; a null sequence throws once foreach
        /// begins.
        /// </summary>
        public ClassificacaoContabilDTO Cria(int idEmpresa, IEnumerable<LancamentoContabilDTO.Partida> partidas)
        {
            ClassificacaoContabilDTO classificacao =
                new ClassificacaoContabilDTO()
                {
                    IdEmpresa = idEmpresa,
                    Itens = new List<ClassificacaoContabilDTO.Item>()
                };

            foreach (LancamentoContabilDTO.Partida partida in partidas)
            {
                // Valor takes ValorDebito when it has a value and ValorCredito otherwise: debit
                // null and credit 200 gives 200, and when both are set the debit wins; when both
                // are null, .Value throws InvalidOperationException.
                ClassificacaoContabilDTO.Item item =
                    new ClassificacaoContabilDTO.Item()
                    {
                        IdCentroDeCustos = partida.IdCentroDeCustos,
                        IdClienteFornecedor = partida.IdClienteFornecedor,
                        IdContaContabil = partida.IdContaContabil,
                        IdUnidadeDeNegocio = partida.IdUnidadeDeNegocios,
                        IdImovelRural = partida.IdImovelRural,
                        Valor = partida.ValorDebito ?? partida.ValorCredito.Value
                    };

                classificacao.Itens.Add(item);
            }

            return classificacao;
        }

        public ClassificacaoContabilDTO Cria(int idEmpresa, LancamentoContabilDTO.Partida partida)
        {
            ClassificacaoContabilDTO classificacao =
                new ClassificacaoContabilDTO()
                {
                    IdEmpresa = idEmpresa,
                    Itens = new List<ClassificacaoContabilDTO.Item>()
                };

            // Same mapping and the same debit-or-credit requirement as the sequence overload, for
            // a single partida.
            ClassificacaoContabilDTO.Item item =
                new ClassificacaoContabilDTO.Item()
                {
                    IdCentroDeCustos = partida.IdCentroDeCustos,
                    IdClienteFornecedor = partida.IdClienteFornecedor,
                    IdContaContabil = partida.IdContaContabil,
                    IdUnidadeDeNegocio = partida.IdUnidadeDeNegocios,
                    IdImovelRural = partida.IdImovelRural,
                    Valor = partida.ValorDebito ?? partida.ValorCredito.Value
                };

            classificacao.Itens.Add(item);

            return classificacao;
        }

        /// <summary>
        /// Spreads valor over the items of classificacaoBase in proportion to each base item's
        /// Valor over the base ValorTotal, writing the results into the object returned by Clona.
        /// </summary>
        public ClassificacaoContabilDTO Cria(ClassificacaoContabilDTO classificacaoBase, decimal valor)
        {
            var classificacao = classificacaoBase.Clona();

            // A zero total would make the share below a division by zero, so the copy is returned
            // without valor applied.
            if (classificacao.ValorTotal == 0.00M)
                return classificacao;

            // A single item takes the whole amount directly, with no rounding.
            if (classificacao.Itens.Count == 1)
            {
                classificacao.Itens[0].Valor = valor;

                return classificacao;
            }

            // Items are paired by index, and each share comes from the base item and base total,
            // not from the copy being rewritten.
            for (int i = 0; i < classificacaoBase.Itens.Count; i++)
            {
                var itemBase = classificacaoBase.Itens[i];
                var item = classificacao.Itens[i];

                var percentual = itemBase.Valor / classificacaoBase.ValorTotal;

                // decimal.Round to two places uses banker's rounding, so 2.345 becomes 2.34. With
                // base items 30 and 70, a total of 100 and valor 50, the items become 15.00 and
                // 35.00; with three equal items and valor 10, each becomes 3.33 and the sum is
                // 9.99.
                item.Valor = decimal.Round(valor * percentual, 2);
            }

            // Receives the requested total after each item was rounded on its own, which is how a
            // gap such as the 0.01 in the three-item case arises.
            classificacao.CorrigeDiferencaDeArredondamento(valor);

            return classificacao;
        }

        /// <summary>
        /// Copies the Id fields of partidaBase but uses valor as the amount, so neither ValorDebito
        /// nor ValorCredito is read.
        /// </summary>
        public ClassificacaoContabilDTO Cria(int idEmpresa, LancamentoContabilDTO.Partida partidaBase, decimal valor)
        {
            var classificacao = new ClassificacaoContabilDTO()
            {
                IdEmpresa = idEmpresa,
                Itens = new List<ClassificacaoContabilDTO.Item>()
            };

            var item = new ClassificacaoContabilDTO.Item()
            {
                IdCentroDeCustos = partidaBase.IdCentroDeCustos,
                IdClienteFornecedor = partidaBase.IdClienteFornecedor,
                IdContaContabil = partidaBase.IdContaContabil,
                IdUnidadeDeNegocio = partidaBase.IdUnidadeDeNegocios,
                IdImovelRural = partidaBase.IdImovelRural,
                Valor = valor
            };

            classificacao.Itens.Add(item);

            return classificacao;
        }
    }
}
