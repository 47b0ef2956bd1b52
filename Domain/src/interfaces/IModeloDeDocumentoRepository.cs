/*
 * Declares a read-only contract that returns one ModeloDeDocumentoBO by int id; it declares no
 * save or delete.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IModeloDeDocumentoRepository
    {
        ModeloDeDocumentoBO Consulta(int idModeloDoRecibo);
    }
}
