/*! 1 !*/ using System.Collections.Generic;
/*! 2 !*/ using System.Linq;

/*! 5 !*/ namespace DataTransfer.DTO
/*! 6 !*/ {
/*! 7 !*/     public class FiltroDoLCDPRDTO
/*! 8 !*/     {
/*! 9 !*/         public List<int> IdsEmpresas { get; set; }

/*! 10 !*/         public BasicPeriodoDTO Periodo { get; set; }

/*! 11 !*/         public string Abrangencia { get; set; }

/*! 14 !*/         public bool IsIndividual
/*! 15 !*/         {
/*! 16 !*/             get
/*! 17 !*/             {
/*! 18 !*/                 return this.Abrangencia == "Individual";
/*! 19 !*/             }
/*! 20 !*/         }

/*! 22 !*/         public bool IsGrupo
/*! 23 !*/         {
/*! 24 !*/             get
/*! 25 !*/             {
/*! 26 !*/                 return this.Abrangencia == "Grupo (condomínio ou parceria)";
/*! 27 !*/             }
/*! 28 !*/         }

/*! 30 !*/         public static void Copia(FiltroDoLCDPRDTO origem, FiltroDoLCDPRDTO destino)
/*! 31 !*/         {
/*! 32 !*/             destino.IdsEmpresas = origem.IdsEmpresas == null ? null : Enumerable.ToList(origem.IdsEmpresas);
/*! 33 !*/             destino.Periodo = origem.Periodo?.Clone();
/*! 34 !*/             destino.Abrangencia = origem.Abrangencia;
/*! 35 !*/         }

/*! 37 !*/         public FiltroDoLCDPRDTO Clona()
/*! 38 !*/         {
/*! 39 !*/             FiltroDoLCDPRDTO destino = new FiltroDoLCDPRDTO();
/*! 40 !*/             FiltroDoLCDPRDTO.Copia(this, destino);
/*! 41 !*/             return destino;
/*! 42 !*/         }
/*! 43 !*/     }
/*! 44 !*/ }
