/*
 * Four delivery situation labels, matching the purchase situation texts exactly, with no list
 * accessor.
 */
namespace Constants.Constants
{
    public class SituacoesDeEntregas
    {
        public const string NaoIniciada = "Não iniciada";

        public const string EmAndamento = "Em andamento";

        public const string Concluida = "Concluída";

        public const string Encerrada = "Encerrada";
    }
}
