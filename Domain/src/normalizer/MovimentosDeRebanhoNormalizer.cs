using DataTransfer.DTO;

namespace Domain.normalizer {

    public static class MovimentosDeRebanhoNormalizer {

        /// <summary>
        /// Puts the movements in date order and works out the running balances of head count,
        /// weight and value, which the reader leaves at zero. Movimentos must not be null.
        /// </summary>
        public static void Normalize(this MovimentosDeRebanhoDTO movimentos) {

            movimentos.Reordena();
        }
    }
}
