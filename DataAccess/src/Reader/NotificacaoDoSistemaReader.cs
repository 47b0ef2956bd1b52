using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The system's notices to a user: the version bulletins the user has not seen yet.
    /// </summary>
    public class NotificacaoDoSistemaReader : BasicReader
    {
        public List<NotificacaoDoSistemaDTO> ListaNotificacoes(int idUsuario, int idPerfil)
        {
            return (from boletim in Db.GetTable<BoletimDeVersaoEntity>()
                    where !Db.GetTable<VisualizacaoDeBoletimDeVersaoEntity>().Any(v => v.IdBoletim == boletim.Id && v.IdUsuario == idUsuario)
                    orderby boletim.Data descending
                    select new NotificacaoDoSistemaDTO { IdOrigem = boletim.Id, Tipo = "BoletimDeVersao", Descricao = "Nova versão " + boletim.Versao }).ToList();
        }
    }
}
