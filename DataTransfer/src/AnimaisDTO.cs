using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
#if !PocketPC
using Constants;
using Infra.TypeExtension;
#endif


namespace DataTransfer.DTO
{

    public class AnimaisDTO : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Dictionary<int, Raca> Racas { get; set; }

        public List<Animal> Animais { get; set; }
        
        public void Normaliza()
        {
            normalizaCategorias();
            normalizaRacas();
        }

        public void Denormaliza()
        {
            foreach (Animal animal in Animais)
            {
                animal.NomeDaCategoria = Constants.Constants.CategoriasAnimais.Nome(animal.IdCategoria);
                animal.NomeDaRaca = Racas[animal.IdRaca].Nome;
            }
        }

        private void normalizaCategorias()
        {
            foreach (Animal animal in Animais)
            {
                animal.IdCategoria = Constants.Constants.CategoriasAnimais.Id(animal.NomeDaCategoria);
            }
        }

        private void normalizaRacas()
        {
            var racas = Animais.GroupBy(animal => new {animal.IdRaca, animal.NomeDaRaca}).Select(grupo => new Raca{ Id = grupo.Key.IdRaca, Nome = grupo.Key.NomeDaRaca});
            Racas = racas.ToDictionary(r => r.Id);
        }

        [DataContract(Name = "DC256a", Namespace = "")]
        public class Animal
        {
            private DateTime dataDaEntrada;
            private DateTime? dataDaSaida;
            private DateTime? dataDaPesagem;
            
            [DataMember(Name = "A", EmitDefaultValue = false)]
            public int Id { get; set; }

            [DataMember(Name = "B", EmitDefaultValue = false)]
            public int IdLocal { get; set; }

            [DataMember(Name = "C", EmitDefaultValue = false)]
            public string Codigo { get; set; }

            [DataMember(Name = "D", EmitDefaultValue = false)]
            public string Codigo2 { get; set; }

            [DataMember(Name = "E", EmitDefaultValue = false)]
            public string Codigo3 { get; set; }

            [DataMember(Name = "F", EmitDefaultValue = false)]
            public string CodigoAntigo { get; set; }

            [DataMember(Name = "G", EmitDefaultValue = false)]
            public int IdCategoria { get; set; }

            [DataMember(Name = "H", EmitDefaultValue = false)]
            public int IdRaca { get; set; }

            [DataMember(Name = "I", EmitDefaultValue = false)]
            public string Procedencia { get; set; }

            [DataMember(Name = "J", EmitDefaultValue = false)]
            public DateTime DataDaEntrada
            {
                get { return dataDaEntrada; }
                set { dataDaEntrada = value.ToUtc(); }
            }
            
            [DataMember(Name = "K", EmitDefaultValue = false)]
            public DateTime? DataDaSaida
            {
                get { return dataDaSaida; }
                set { dataDaSaida = value.ToUtc(); }
            }

            [DataMember(Name = "L", EmitDefaultValue = false)]
            public DateTime? DataDaPesagem
            {
                get { return dataDaPesagem; }
                set { dataDaPesagem = value.ToUtc(); }
            }

            [DataMember(Name = "M", EmitDefaultValue = false)]
            public decimal Peso { get; set; }

            [DataMember(Name = "N", EmitDefaultValue = false)]
            public decimal Valor { get; set; }
            
            [IgnoreDataMember]
            public string NomeDaCategoria { get; set; }
            
            [IgnoreDataMember]
            public string NomeDaRaca { get; set; }
           
        }

        public class Raca
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

    }
}
