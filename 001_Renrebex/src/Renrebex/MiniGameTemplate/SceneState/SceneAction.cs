/*
 * Lists scene actions such as pokes and screen openers, with None at zero. Inserting a member
 * shifts the numbers of all later members.
 */
namespace Renrebex.MiniGameTemplate.SceneState {

  public enum SceneAction {
    None,
    PokeHead,
    PokeUpperBody,
    PokeTail,
    PokeLeftLeg,
    PokeRightLeg,
    SwipeBody,
    GamesGadget,
    OpenStickerAlbum,
    OpenTeethCleaning,
    PokeLowerBody,
    OpenShowerScene,
    OpenMinigames,
    ToggleLight,
    PokeStroller,
    TriggerSound,
    PokeLockedSticker,
    OpenVideoOfferDialog,
    PokeDreamingOfBubble,
    PokeRubberDuckie
  }
}
