/*
 * Holds one storage-cost record for a storage location, stock item and fortnight, and turns it
 * into stock movements and an accounting entry. Each property setter stores the value and calls
 * Disparar with its label only when the value changes. The period and item setters also drop
 * cached objects, so the lazy Quinzena and ItemDeEstoque getters rebuild them from the current
 * ids. GeraQuebraTecnica builds one outgoing movement for the QuebraTecnica quantity, and
 * GeraTransferenciaDeRetencao builds a matched outgoing and incoming pair for RetencaoRecepcao.
 * ContabilizaTransferenciaDeRetencao turns such a movement into a debit and a credit of equal
 * value, and all three builders read the repositorio field and the session user.
 */
using System.Collections.Generic;
using Constants.Enums;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Infra.Type;
using System;
using DataTransfer.DTO;
using System.Diagnostics;
namespace Domain.Graos
{
    public class CustoDeArmazenagemBO : BasicBO
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _IdLocalDeArmazenagem;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Entradas;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Saidas;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Estoque;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _BaseDeCalculo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _QuebraTecnica;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _CustoRecepcao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _RetencaoRecepcao;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal _CustoArmazenagem;

        /// <summary>
        /// Year, month and fortnight number are kept apart from the cached quinzena; each of their
        /// setters nulls that cache so the Quinzena getter rebuilds it from the current values.
        /// </summary>
        private int ano;

        private int mes;

        private int numeroDaQuinzena;

        /// <summary>
        /// Id used by the ItemDeEstoque getter to load the item; changing it drops the loaded
        /// itemDeEstoque so a stale item is never returned.
        /// </summary>
        private int idItemDeEstoque;

        /// <summary>
        /// Stays null until a breakage movement is linked; while it has a value, ZeraQuebraTecnica
        /// throws instead of clearing QuebraTecnica.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Nullable<int> _IdMovimentoQuebraTecnica;

        /// <summary>
        /// Lazy cache behind the Quinzena getter; null means the next read builds a new Quinzena
        /// from ano, mes and numeroDaQuinzena.
        /// </summary>
        private Quinzena quinzena;

        /// <summary>
        /// Lazy cache behind the ItemDeEstoque getter; null means the next read queries the
        /// repository again.
        /// </summary>
        private ItemDeEstoqueBO itemDeEstoque;

        public int IdLocalDeArmazenagem
        {
            get
            {
                return this._IdLocalDeArmazenagem;
            }
            // Assigning the current value is ignored, so Disparar fires only on a real change; the
            // other plain setters below follow the same pattern.
            set
            {
                if ((this._IdLocalDeArmazenagem != value))
                {
                    this._IdLocalDeArmazenagem = value;
                    this.Disparar(JsonLabels.IdLocalDeArmazenagem);
                }
            }
        }

        public int IdItemDeEstoque
        {
            get
            {
                return this.idItemDeEstoque;
            }
            // Fires both the item and item-id labels because ItemDeEstoque derives from this id,
            // and clears the cached item so the next read loads the one for the new id.
            set
            {
                if ((this.idItemDeEstoque != value))
                {
                    this.idItemDeEstoque = value;
                    this.Disparar(JsonLabels.ItemDeEstoque);
                    this.Disparar(JsonLabels.IdItemDeEstoque);
                    this.itemDeEstoque = null;
                }
            }
        }

        public int Ano
        {
            get
            {
                return this.ano;
            }
            // Also fires the Quinzena label because Quinzena is derived from ano, mes and
            // numeroDaQuinzena; clearing the cache stops the getter from returning the old period.
            // Mes and NumeroDaQuinzena do the same.
            set
            {
                if ((this.ano != value))
                {
                    this.ano = value;
                    this.Disparar(JsonLabels.Quinzena);
                    this.Disparar(JsonLabels.Ano);
                    this.quinzena = null;
                }
            }
        }

        public int Mes
        {
            get
            {
                return this.mes;
            }
            set
            {
                if ((this.mes != value))
                {
                    this.mes = value;
                    this.Disparar(JsonLabels.Quinzena);
                    this.Disparar(JsonLabels.Mes);
                    this.quinzena = null;
                }
            }
        }

        public int NumeroDaQuinzena
        {
            get
            {
                return this.numeroDaQuinzena;
            }
            set
            {
                if ((this.numeroDaQuinzena != value))
                {
                    this.numeroDaQuinzena = value;
                    this.Disparar(JsonLabels.Quinzena);
                    this.Disparar(JsonLabels.NumeroDaQuinzena);
                    this.quinzena = null;
                }
            }
        }

        public int Entradas
        {
            get
            {
                return this._Entradas;
            }
            set
            {
                if ((this._Entradas != value))
                {
                    this._Entradas = value;
                    this.Disparar(JsonLabels.Entradas);
                }
            }
        }

        public int Saidas
        {
            get
            {
                return this._Saidas;
            }
            set
            {
                if ((this._Saidas != value))
                {
                    this._Saidas = value;
                    this.Disparar(JsonLabels.Saidas);
                }
            }
        }

        public int Estoque
        {
            get
            {
                return this._Estoque;
            }
            set
            {
                if ((this._Estoque != value))
                {
                    this._Estoque = value;
                    this.Disparar(JsonLabels.Estoque);
                }
            }
        }

        public int BaseDeCalculo
        {
            get
            {
                return this._BaseDeCalculo;
            }
            set
            {
                if ((this._BaseDeCalculo != value))
                {
                    this._BaseDeCalculo = value;
                    this.Disparar(JsonLabels.BaseDeCalculo);
                }
            }
        }

        public int QuebraTecnica
        {
            get
            {
                return this._QuebraTecnica;
            }
            set
            {
                if ((this._QuebraTecnica != value))
                {
                    this._QuebraTecnica = value;
                    this.Disparar(JsonLabels.QuebraTecnica);
                }
            }
        }

        public decimal CustoRecepcao
        {
            get
            {
                return this._CustoRecepcao;
            }
            set
            {
                if ((this._CustoRecepcao != value))
                {
                    this._CustoRecepcao = value;
                    this.Disparar(JsonLabels.CustoRecepcao);
                }
            }
        }

        public int RetencaoRecepcao
        {
            get
            {
                return this._RetencaoRecepcao;
            }
            set
            {
                if ((this._RetencaoRecepcao != value))
                {
                    this._RetencaoRecepcao = value;
                    this.Disparar(JsonLabels.RetencaoRecepcao);
                }
            }
        }

        public decimal CustoArmazenagem
        {
            get
            {
                return this._CustoArmazenagem;
            }
            set
            {
                if ((this._CustoArmazenagem != value))
                {
                    this._CustoArmazenagem = value;
                    this.Disparar(JsonLabels.CustoArmazenagem);
                }
            }
        }

        public System.Nullable<int> IdMovimentoQuebraTecnica
        {
            get
            {
                return this._IdMovimentoQuebraTecnica;
            }
            set
            {
                if ((this._IdMovimentoQuebraTecnica != value))
                {
                    this._IdMovimentoQuebraTecnica = value;
                    this.Disparar(JsonLabels.IdMovimentoQuebraTecnica);
                }
            }
        }

        public Quinzena Quinzena
        {
            // Built on first read from the three period fields and reused until one of their
            // setters clears it.
            get
            {
                if (quinzena != null) return quinzena;
                return quinzena = new Quinzena(ano, mes, numeroDaQuinzena);
            }
        }

        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                // Loads the item through the repository on first read and keeps it; a Repositorio
                // already set on the loaded item is kept, and only a null one is replaced by this
                // object's repositorio.
                if (itemDeEstoque != null) return itemDeEstoque;

                itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
                itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;

                return itemDeEstoque;
            }
        }

        /// <summary>
        /// Hashes a digit string made of the location padded to 3 places, the item to 5, the year
        /// to 4, the month to 2 and the fortnight number to 1. For example, location 7, item 123,
        /// month 3 and fortnight 2 contribute 007, 00123, 03 and 2 around the year. The period is
        /// read through Quinzena, so calling this may build the cached Quinzena.
        /// </summary>
        public override int GetHashCode()
        {
            return (
            this.IdLocalDeArmazenagem.ToString("000") +
            this.IdItemDeEstoque.ToString("00000") +
            this.Quinzena.Ano.ToString("0000") +
            this.Quinzena.Mes.ToString("00") +
            this.Quinzena.Numero.ToString("0")).GetHashCode();
        }

        public MovimentoDeEstoqueBO GeraQuebraTecnica(SaldoDeEstoqueDTO saldo)
        {
            decimal valor;
            // When the breakage equals the whole balance quantity, the balance value is used as
            // is, so no rounding residue is left in stock. Otherwise quantity times average cost
            // is rounded to two places: 30 × 1.234 gives 37.02, while taking all of a balance of
            // 30 units worth 37.05 gives 37.05.
            valor = QuebraTecnica == saldo.Quantidade ?
                      saldo.Valor : decimal.Round(this.QuebraTecnica * saldo.CustoMedio, 2);

            // Outgoing movement dated at Quinzena.DataFinal for the breakage quantity, with
            // measure and volume units both taken from the item's unit and one volume of multiple
            // 1. IdOrigem points back to this record. The history is upper-cased after
            // interpolation, so the fortnight description is upper-cased too.
            var movimento = new MovimentoDeEstoqueBO
            {
                CustoMedio = saldo.CustoMedio,
                DataEHora = DateTime.Now,
                DataReferencia = Quinzena.DataFinal,
                Historico = $"QUEBRA TÉCNICA {Quinzena.Descricao}".ToUpper(),
                IdItem = IdItemDeEstoque,
                IdLocal = IdLocalDeArmazenagem,
                IdOrigem = Id,
                IdUnidadeDeMedida = ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = ItemDeEstoque.IdUnidade,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = 1,
                Natureza = "SAIDA",
                NumeroDeVolumes = 1,
                Origem = "Custo quebra técnica",
                Quantidade = QuebraTecnica,
                Repositorio = repositorio,
                Valor = valor
            };


            // The movement is only built and returned here; this method does not set
            // IdMovimentoQuebraTecnica.
            return movimento;
        }

        public void ZeraQuebraTecnica()
        {
            // A breakage already linked to a stock movement cannot be zeroed; the exception is
            // thrown before QuebraTecnica changes.
            if (this.IdMovimentoQuebraTecnica.HasValue)
                throw new Exception("Operação não permitida para quinzenas com quebra técnica já lançada na ficha de estoque!");

            QuebraTecnica = 0;
        }

        /// <summary>
        /// The balance here is SaldoDeEstoqueBO rather than the DTO used by GeraQuebraTecnica, but
        /// only CustoMedio, Quantidade and Valor are read from it.
        /// </summary>
        public List<MovimentoDeEstoqueBO> GeraTransferenciaDeRetencao(SaldoDeEstoqueBO saldo, TransferenciaDeRetencaoDTO transferencia)
        {
            List<MovimentoDeEstoqueBO> movimentos = new List<MovimentoDeEstoqueBO>();
            // Exit from the transfer's origin location; its value follows the same whole-balance
            // rule as the breakage. Retaining 50 of a 50-unit balance takes the balance value
            // exactly, while 20 units at 1.5 give 30.00.
            var movimentoDeSaida = new MovimentoDeEstoqueBO
            {
                CustoMedio = saldo.CustoMedio,
                DataEHora = DateTime.Now,
                DataReferencia = Quinzena.DataFinal,
                Historico = $"RETENÇÃO P/PGTO DE CUSTOS DE RECEPÇÃO {Quinzena.Descricao}".ToUpper(),
                IdItem = IdItemDeEstoque,
                IdLocal = transferencia.LocalDeOrigem.Id,
                IdOrigem = this.Id,
                IdUnidadeDeMedida = ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = ItemDeEstoque.IdUnidade,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = 1,
                Natureza = "SAIDA",
                NumeroDeVolumes = 1,
                Origem = "Retenção recepção saída",
                Quantidade = RetencaoRecepcao,
                Repositorio = repositorio,
                Valor = RetencaoRecepcao == saldo.Quantidade ?
                      saldo.Valor : decimal.Round(this.RetencaoRecepcao * saldo.CustoMedio, 2)
            };

            movimentos.Add(movimentoDeSaida);

            // The entry at the destination copies the exit's Valor instead of recomputing it, so
            // both sides of the transfer carry the same amount.
            var movimentoDeEntrada = new MovimentoDeEstoqueBO
            {
                CustoMedio = saldo.CustoMedio,
                DataEHora = DateTime.Now,
                DataReferencia = Quinzena.DataFinal,
                Historico = $"RETENÇÃO P/PGTO DE CUSTOS DE RECEPÇÃO {Quinzena.Descricao}".ToUpper(),
                IdItem = IdItemDeEstoque,
                IdLocal = transferencia.LocalDeDestino.Id,
                IdOrigem = this.Id,
                IdUnidadeDeMedida = ItemDeEstoque.IdUnidade,
                IdUnidadeDeVolume = ItemDeEstoque.IdUnidade,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = 1,
                Natureza = "ENTRADA",
                NumeroDeVolumes = 1,
                Origem = "Retenção recepção entrada",
                Quantidade = RetencaoRecepcao,
                Repositorio = repositorio,
                Valor = movimentoDeSaida.Valor
            };

            // The exit is added before the entry, so index 0 holds the outgoing movement and index
            // 1 the incoming one.
            movimentos.Add(movimentoDeEntrada);

            return movimentos;
        }

        /// <summary>
        /// Needs a movement whose LocalDeArmazenagem is loaded, since the company is read from that
        /// location; date, history and value are copied from the movement.
        /// </summary>
        public LancamentoContabilBO ContabilizaTransferenciaDeRetencao(MovimentoDeEstoqueBO movimentoDeEstoque, TransferenciaDeRetencaoDTO transferencia)
        {
            // Origem is set to the entry label whichever movement is passed in.
            var lancamento = new LancamentoContabilBO
            {
                DataReferencia = movimentoDeEstoque.DataReferencia,
                Historico = movimentoDeEstoque.Historico,
                IdAnoAgricola = transferencia.IdAnoAgricola,
                IdEmpresa = movimentoDeEstoque.LocalDeArmazenagem.IdEmpresa,
                IdOrigem = Id,
                Origem = "Retenção recepção entrada",
                Repositorio = repositorio,
                Valor = movimentoDeEstoque.Valor
            };

            // The debit goes to the account of the item's stock group and the credit to the
            // transfer's chosen account, both for the movement value, so the entry balances.
            var partidaDebito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = this.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                ValorDebito = 	movimentoDeEstoque.Valor
            };

            lancamento.AdicionaPartida(partidaDebito);

            // The business unit is optional: when the transfer has none, IdUnidadeDeNegocios is
            // null.
            var partidaCredito = new LancamentoContabilBO.Partida
            {
                IdContaContabil = transferencia.ContaCredito.Id,
                IdUnidadeDeNegocios = transferencia.UnidadeDeNegocio?.Id,
                ValorCredito = movimentoDeEstoque.Valor
            };

            lancamento.AdicionaPartida(partidaCredito);

            return lancamento;
        }

    }
}
