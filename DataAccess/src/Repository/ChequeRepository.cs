/*
 * Reads and saves the cheques of an account's cheque sequences, projected into ChequeBO. Lista
 * returns a window of cheque numbers, and ListaNumeros returns all numbers the account already
 * has. Salva only queues changes on Db: it updates existing cheques loaded in one query and
 * inserts new ones. A new cheque is linked to a sequence already queued for insert in the same
 * change set. No delete method is offered.
 */
using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    /// <summary>
    /// The cheques of the accounts' sequences, one row per cheque number.
    /// </summary>
    public class ChequeRepository : RepositoryBase, IChequeRepository
    {
        private IQueryable<ChequeBO> QueryCheques
        {
            get
            {
                return from cheque in Db.GetTable<ChequeEntity>()
                       select new ChequeBO
                       {
                           Id = cheque.Id,
                           TimeStamp = cheque.TimeStamp,
                           IdSequencia = cheque.IdSequencia,
                           IdContaCorrente = cheque.IdContaCorrente,
                           Numero = cheque.Numero,
                           Situacao = cheque.Situacao,
                           IdClienteFornecedor = cheque.IdClienteFornecedor,
                           NomeDoFavorecido = cheque.NomeDoFavorecido,
                           DataDeEmissao = cheque.DataDeEmissao,
                           Valor = cheque.Valor
                       };
            }
        }

        /// <summary>
        /// Null when there is no such cheque.
        /// </summary>
        public ChequeBO Consulta(int idCheque)
        {
            return QueryCheques.FirstOrDefault(c => c.Id == idCheque);
        }

        /// <summary>
        /// The account's cheques numbered from the first given, count numbers on; a number with no
        /// cheque is simply missing from the list.
        /// </summary>
        public List<ChequeBO> Lista(int idContaCorrente, int numeroDoPrimeiroChequeDisponivel, int count)
        {
            // The window includes both ends: first 100 with count 20 gives 100 to 119. A count of
            // 0 makes the last number 99 and so returns an empty list.
            var ultimo = numeroDoPrimeiroChequeDisponivel + count - 1;
            return QueryCheques.Where(c => c.IdContaCorrente == idContaCorrente && c.Numero >= numeroDoPrimeiroChequeDisponivel && c.Numero <= ultimo)
                .OrderBy(c => c.Numero).ToList();
        }

        /// <summary>
        /// Every cheque number the account has, in order.
        /// </summary>
        public List<int> ListaNumeros(int idContaCorrente)
        {
            return Db.GetTable<ChequeEntity>().Where(c => c.IdContaCorrente == idContaCorrente).Select(c => c.Numero).OrderBy(n => n).ToList();
        }

        public void Salva(ChequeBO cheque)
        {
            // A single cheque goes through the batch overload, so both take the same path.
            Salva(new[] { cheque });
        }

        public void Salva(IEnumerable<ChequeBO> cheques)
        {
            var table = Db.GetTable<ChequeEntity>();
            var lista = cheques.ToList();
            // Existing cheques are loaded in one query keyed by Id; new ones with Id 0 are left
            // out of it.
            var ids = lista.Where(c => c.Id != 0).Select(c => c.Id).ToList();
            var gravados = table.Where(c => ids.Contains(c.Id)).ToDictionary(c => c.Id);
            // The factory leaves a new sequence's cheques without account and sequence: they take its account, and its Id once it is inserted.
            var sequenciasNovas = Db.GetChangeSet().Inserts.OfType<SequenciaDeChequesEntity>().ToList();

            foreach (var cheque in lista)
            {
                ChequeEntity entity;
                if (cheque.Id == 0)
                {
                    entity = new ChequeEntity(); adapta(cheque, entity);
                    table.InsertOnSubmit(entity);
                    // Only a new cheque without a sequence looks for one, among the sequences
                    // queued for insert in this change set. The sequence must therefore be saved
                    // before its cheques in the same unit of work. It matches when the number lies
                    // in the sequence's range and, if the cheque has an account, the accounts
                    // agree; the first match wins. A queued sequence for account 3 covering 1 to
                    // 50 gives a cheque numbered 10 with no account the account 3.
                    var sequencia = cheque.IdSequencia != 0 ? null : sequenciasNovas.FirstOrDefault(s => (cheque.IdContaCorrente == 0 || s.IdContaCorrente == cheque.IdContaCorrente) && s.NumeroInicial <= cheque.Numero && cheque.Numero <= s.NumeroFinal);
                    var registro = entity;
                    if (sequencia != null) registro.IdContaCorrente = sequencia.IdContaCorrente;
                    // The handler sets the cheque's IdSequencia once the sequence raises
                    // PropertyChanged for Id. A cheque with no matching sequence keeps its own
                    // values.
                    if (sequencia != null) sequencia.PropertyChanged += (sender, e) => { if (e.PropertyName == "Id") registro.IdSequencia = sequencia.Id; };
                }
                else
                {
                    // An Id that is neither 0 nor among the stored cheques throws. Cheques earlier
                    // in the list are already queued by then.
                    if (!gravados.TryGetValue(cheque.Id, out entity)) throw new Exception("Cheque não encontrado!");
                    adapta(cheque, entity);
                }
                entity.PropertyChanged += cheque.EntityChanged;
            }
        }

        /// <summary>
        /// Both save paths use this method, so inserts and updates write the same columns.
        /// </summary>
        private void adapta(ChequeBO bo, ChequeEntity entity)
        {
            entity.IdSequencia = bo.IdSequencia;
            entity.IdContaCorrente = bo.IdContaCorrente;
            entity.Numero = bo.Numero;
            entity.Situacao = bo.Situacao;
            entity.IdClienteFornecedor = bo.IdClienteFornecedor;
            entity.NomeDoFavorecido = bo.NomeDoFavorecido;
            entity.DataDeEmissao = bo.DataDeEmissao;
            entity.Valor = bo.Valor;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
