/*
 * Builds a sequence from its transfer object and fills it with one cheque per number in the
 * inclusive range, each marked as not issued. When the start is above the end, the sequence gets
 * no cheques.
 */
namespace Domain.Financeiro
{
    public class SequenciaDeChequesFactory
    {
        public SequenciaDeChequesBO CriaSequencia(DataTransfer.DTO.SequenciaDeChequesDTO sequenciaDTO)
        {
            SequenciaDeChequesBO sequencia = new SequenciaDeChequesBO()
            {
                DataDeRegistro = sequenciaDTO.DataDeRegistro,
                IdContaCorrente = sequenciaDTO.IdContaCorrente,
                NumeroInicial = sequenciaDTO.NumeroInicial,
                NumeroFinal = sequenciaDTO.NumeroFinal,
            };
            for (int numeroCheque = sequencia.NumeroInicial; numeroCheque <= sequencia.NumeroFinal; numeroCheque++)
            {
                ChequeBO cheque = new ChequeBO();
                // AdicionaCheque runs before the cheque's fields are set, so the cheque is
                // subscribed to the sequence before it gets its number and situation.
                sequencia.AdicionaCheque(cheque);
                cheque.IdSequencia = sequencia.Id;
                cheque.Numero = numeroCheque;
                cheque.Situacao = "Não emitido";
            }
            return sequencia;
        }
    }
}
