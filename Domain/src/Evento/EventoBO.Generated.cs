/*
 * Holds one event record as a change-notifying business object. Each setter compares the incoming
 * value with its backing field and returns early when they match; otherwise it stores the value
 * and calls OnPropertyChanged with the matching JsonLabels name. Id and TimeStamp override base
 * members. The other fields hold the creation time, user, origin, class, a data string and an
 * optional processing time. The class declares no constructors or methods, so all notification
 * plumbing comes from BasicBO.
 */
using System.Diagnostics;
using System;
using DataTransfer.DTO;
using Infra;
using DataTransfer;
using Constants;
using Constants.Enums;

namespace Domain.Evento
{
   /// <summary>
   /// Both the Id and TimeStamp overrides and the added properties skip notification when the
   /// assigned value equals the stored one, so listeners see only real changes.
   /// </summary>
   public class EventoBO : BasicBO
   {
      #region "Implements IEntidade"

      /// <summary> Backing field for property Id. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int id;
   
      public override int Id
      {
         get => id;
         set {
            if (id == value) { return ; }
            id = value;
            OnPropertyChanged(JsonLabels.Id);
         }
      } //Id

      /// <summary> Backing field for property TimeStamp. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] timeStamp;
   
      public override byte[] TimeStamp
      {
         get => timeStamp;
         set {
            // Equals here is object.Equals, which compares arrays by reference. A different array
            // with identical bytes therefore still counts as a change, is stored, and raises the
            // notification.
            if (Equals(timeStamp, value)) { return ; }
            timeStamp = value;
            OnPropertyChanged(JsonLabels.TimeStamp);
         }
      } //TimeStamp

      #endregion "Implements IEntidade"

      #region "Implements Mock Up"

      /// <summary> Backing field for property DataEHoraDaCriacao. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime dataEHoraDaCriacao;
   
      /// <summary> Backing field for property IdUsuario. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idUsuario;
   
      /// <summary> Backing field for property Origem. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string origem;
   
      /// <summary> Backing field for property IdOrigem. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int idOrigem;
   
      /// <summary> Backing field for property Classe. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string classe;
   
      /// <summary> Backing field for property Dados. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string dados;
   
      /// <summary> Backing field for property DataEHoraDoProcessamento. </summary> 
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DateTime? dataEHoraDoProcessamento;

      #endregion "Implements Mock Up"

      #region "Constructors"

      #endregion "Constructors"

      #region "Properties"

      public DateTime DataEHoraDaCriacao
      {
         get => dataEHoraDaCriacao;
         set {
            // DateTime.Equals compares ticks only. A value that differs just in Kind (Utc versus
            // Local) counts as unchanged and is not stored.
            if (DateTime.Equals(dataEHoraDaCriacao, value)) { return ; }
            dataEHoraDaCriacao = value;
            OnPropertyChanged(JsonLabels.DataEHoraDaCriacao);
         }
      } //DataEHoraDaCriacao

      public int IdUsuario
      {
         get => idUsuario;
         set {
            if (idUsuario == value) { return ; }
            idUsuario = value;
            OnPropertyChanged(JsonLabels.IdUsuario);
         }
      } //IdUsuario

      public string Origem
      {
         get => origem;
         set {
            // Ordinal comparison is case-sensitive. Two nulls compare equal, so assigning null
            // over null does nothing, while null against an empty string counts as a change.
            if (string.Equals(origem, value, StringComparison.Ordinal)) { return ; }
            origem = value;
            OnPropertyChanged(JsonLabels.Origem);
         }
      } //Origem

      public int IdOrigem
      {
         get => idOrigem;
         set {
            if (idOrigem == value) { return ; }
            idOrigem = value;
            OnPropertyChanged(JsonLabels.IdOrigem);
         }
      } //IdOrigem

      public string Classe
      {
         get => classe;
         set {
            if (string.Equals(classe, value, StringComparison.Ordinal)) { return ; }
            classe = value;
            OnPropertyChanged(JsonLabels.Classe);
         }
      } //Classe

      public string Dados
      {
         get => dados;
         set {
            if (string.Equals(dados, value, StringComparison.Ordinal)) { return ; }
            dados = value;
            OnPropertyChanged(JsonLabels.Dados);
         }
      } //Dados

      public DateTime? DataEHoraDoProcessamento
      {
         get => dataEHoraDoProcessamento;
         set {
            // Nullable.Equals treats two nulls as equal and a null against any value as different,
            // so setting the processing time for the first time, or clearing it, always notifies.
            if (Nullable.Equals(dataEHoraDoProcessamento, value)) { return ; }
            dataEHoraDoProcessamento = value;
            OnPropertyChanged(JsonLabels.DataEHoraDoProcessamento);
         }
      } //DataEHoraDoProcessamento

   #endregion "Properties"

   } // EventoBO

} //Domain.Evento
