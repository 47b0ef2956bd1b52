/*
 * Maps stored NSU control rows to and from ControleNsuBO objects, keyed for lookup by the
 * recipient's CNPJ/CPF. Reads go through the projected QueryControlesNsu. SalvaControleNsu treats
 * an Id of 0 as a new record to queue for insertion and any other Id as an existing row to
 * overwrite. In both cases the BO is subscribed to the entity's PropertyChanged.
 */
using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System.Linq;


namespace DataAccess.Repository
{
    public class ControleNsuRepository : RepositoryBase, IControleNsuRepository
    {
        /// <summary>
        /// Projection kept as an IQueryable so callers' filters compose onto the table query before
        /// rows are materialized.
        /// </summary>
        public IQueryable<ControleNsuBO> QueryControlesNsu
        {
            get
            {
                return Db.GetTable<ControleNsuEntity>().Select(controle => new ControleNsuBO()
                {
                    CnpjCpfDestinatario = controle.CnpjCpfDestinatario,
                    Id = controle.Id,
                    TimeStamp = controle.TimeStamp,
                    UltimoNsu = controle.UltimoNsu
                });
            }
        }

        /// <summary>
        /// Returns null when no control exists for the given CNPJ/CPF.
        /// </summary>
        public ControleNsuBO ConsultaControleNsu(string cnpjCpfDestinatario)
        {
            return QueryControlesNsu.FirstOrDefault(c => c.CnpjCpfDestinatario == cnpjCpfDestinatario);
        }

        /// <summary>
        /// Only queues changes on Db; nothing here submits them.
        /// </summary>
        public void SalvaControleNsu(ControleNsuBO controle)
        {
            var controles = Db.GetTable<ControleNsuEntity>();

            if(controle.Id == 0)
            {
                var novoControle = new ControleNsuEntity();
                adapta(controle, novoControle);
                // Forwards later property changes on the entity to the BO's EntityChanged handler.
                novoControle.PropertyChanged += controle.EntityChanged;
                controles.InsertOnSubmit(novoControle);
            }
            else
            {
                // A non-zero Id must match a stored row, otherwise the save throws.
                var controleEncontrado = controles.Cast<ControleNsuEntity>().Where(c => c.Id == controle.Id).FirstOrDefault();

                if(controleEncontrado == null) throw new System.Exception($"Controle de NSU do Cnpj/Cpf {controle.CnpjCpfDestinatario} não encontrado!");
                adapta(controle, controleEncontrado);
                controleEncontrado.PropertyChanged += controle.EntityChanged;
            }
        }

        /// <summary>
        /// Copies the two data fields and hands both timestamps to Copia; Id is never copied.
        /// </summary>
        private void adapta(ControleNsuBO bo, ControleNsuEntity entity)
        {
            entity.CnpjCpfDestinatario = bo.CnpjCpfDestinatario;
            entity.UltimoNsu = bo.UltimoNsu;
            Copia(bo.TimeStamp, entity.TimeStamp);
        }
    }
}
