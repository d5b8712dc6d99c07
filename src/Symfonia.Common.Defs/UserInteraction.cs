using System;

namespace Symfonia.Common.Defs
{
    public enum PossibleInteractions { OK, OKCancel, YesNo, YesNoCancel }

    public enum InteractionType { Info, Warning, Error, Question, Splash }

    public enum DefaultInteraction { First, Second, Third }

    public enum InteractionResult { None, OK, Cancel, Yes, No }

    public delegate InteractionResult UserInteractionMessageHandler(object owner, string message, string title,
        PossibleInteractions possibleInteractions, InteractionType interactionType, DefaultInteraction defaultInteraction);

    public delegate InteractionResult UserInteractionResultHandler(object owner, string message, string title,
        PossibleInteractions possibleInteractions, InteractionType interactionType, DefaultInteraction defaultInteraction,
        IResult result, bool showSubIResults, int numberOfSubResultsToShow, bool showInnerExceptions, int numberOfInnerExceptionsToShow);

    /// <summary>
    /// Messages and results shown to the user by the core. The host (the program's messenger) hands
    /// in the handlers that show them; without a handler nothing is shown and the answer is
    /// <see cref="InteractionResult.None"/>.
    /// </summary>
    public static class UserInteraction
    {
        public static event UserInteractionMessageHandler ShowMessageHandler;
        public static event UserInteractionResultHandler ShowResultHandler;

        public static InteractionResult ShowMessage(object owner, string message, string title,
            PossibleInteractions possibleInteractions, InteractionType interactionType, DefaultInteraction defaultInteraction)
            => ShowMessageHandler?.Invoke(owner, message, title, possibleInteractions, interactionType, defaultInteraction) ?? InteractionResult.None;

    }
}
