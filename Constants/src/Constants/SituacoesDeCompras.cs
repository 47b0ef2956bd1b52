/*
 * Four purchase situation labels, from not started through closed, with no list accessor.
 */
namespace Constants.Constants
{
    public class SituacoesDeCompras
    {
        public const string NaoIniciada = "Não iniciada";

        public const string EmAndamento = "Em andamento";

        public const string Concluida = "Concluída";

        public const string Encerrada = "Encerrada";
    }
}
