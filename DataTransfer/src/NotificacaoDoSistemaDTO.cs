namespace DataTransfer.DTO
{
    /// <summary>
    /// Objeto de transferência que representa uma notificação do sistema. Ela é apenas usada para o caso em que se quer enviar uma
    /// notificação sobre um recurso genérico do sistema em que não existe outra notificação mais específica.
    /// </summary>
    public class NotificacaoDoSistemaDTO
    {
        /// <summary>
        /// Tipo and Descricao identify the generic resource that IdOrigem points to, since no more
        /// specific notice carrier exists for it.
        /// </summary>
        public int IdOrigem { get; set; }

        public string Tipo { get; set; }

        public string Descricao { get; set; }
    }
}
