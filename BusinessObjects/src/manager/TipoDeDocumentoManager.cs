/*
 * Passes listing, lookup, saving and deletion of TipoDeDocumento records straight to a new
 * TipoDeDocumentoDAO for each call, adding no rules of its own.
 */
using DataAccess.DAO;
using Domain.entity;
using System.Collections.Generic;

namespace BusinessObjects.manager
{
    public class TipoDeDocumentoManager
    {
        public List<TipoDeDocumento> Lista()
        {
            return new TipoDeDocumentoDAO().Lista();
        }

        public TipoDeDocumento Consulta(int id)
        {
            TipoDeDocumento tipo = new TipoDeDocumentoDAO().Consulta(id);
            // A missing record reaches the caller as null.
            if (tipo == null)
                return null;
            return tipo;
        }

        public void Salva(TipoDeDocumento tipo)
        {
            new TipoDeDocumentoDAO().Salva(tipo);
        }

        public void Exclui(int id)
        {
            new TipoDeDocumentoDAO().Exclui(id);
        }
    }
}
