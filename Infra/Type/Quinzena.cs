using System;
using System.Runtime.Serialization;

namespace Infra.Type
{
    /// <summary>
    /// A fortnight: the first runs from day 1 to 15, the second from day 16 to the month's end.
    /// Two fortnights are equal when year, month and number match.
    /// </summary>
    [DataContract]
    public class Quinzena
    {
        [DataMember(Name = "A")]
        public int Ano { get; private set; }
        [DataMember(Name = "B")]
        public int Mes { get; private set; }
        /// <summary>
        /// 1 or 2.
        /// </summary>
        [DataMember(Name = "C")]
        public int Numero { get; private set; }

        /// <summary>
        /// For the JSON reader, which fills the members.
        /// </summary>
        private Quinzena() { }

        public Quinzena(int ano, int mes, int numero)
        {
            if (mes < 1 || mes > 12) throw new ArgumentOutOfRangeException(nameof(mes));
            if (numero != 1 && numero != 2) throw new ArgumentOutOfRangeException(nameof(numero));
            Ano = ano;
            Mes = mes;
            Numero = numero;
        }

        /// <summary>
        /// The fortnight the date falls in: 15/03 is the first of March, 16/03 the second.
        /// </summary>
        public Quinzena(DateTime data) : this(data.Year, data.Month, data.Day <= 15 ? 1 : 2) { }

        public DateTime DataInicial => new DateTime(Ano, Mes, Numero == 1 ? 1 : 16);

        public DateTime DataFinal => Numero == 1 ? new DateTime(Ano, Mes, 15) : new DateTime(Ano, Mes, DateTime.DaysInMonth(Ano, Mes));

        /// <summary>
        /// For example "2ª quinzena de 03/2024".
        /// </summary>
        public string Descricao => string.Format("{0}ª quinzena de {1:00}/{2:0000}", Numero, Mes, Ano);

        /// <summary>
        /// A number that orders fortnights in time: yyyyMMn, e.g. 2024032.
        /// </summary>
        public int ToInteger => Ano * 1000 + Mes * 10 + Numero;

        public Quinzena Clona() => new Quinzena(Ano, Mes, Numero);

        public bool MaiorQue(Quinzena outra) => ToInteger > outra.ToInteger;

        public bool MaiorOuIgualA(Quinzena outra) => ToInteger >= outra.ToInteger;

        /// <summary>
        /// Moves this fortnight forward in place: the second of December plus 1 gives the first of
        /// January of the next year.
        /// </summary>
        public void Incrementa(int quinzenas)
        {
            int total = (Ano * 12 + Mes - 1) * 2 + (Numero - 1) + quinzenas;
            Numero = total % 2 + 1;
            Mes = total / 2 % 12 + 1;
            Ano = total / 24;
        }

        public override bool Equals(object obj)
        {
            return obj is Quinzena outra && outra.ToInteger == ToInteger;
        }

        public override int GetHashCode() => ToInteger;
    }
}
