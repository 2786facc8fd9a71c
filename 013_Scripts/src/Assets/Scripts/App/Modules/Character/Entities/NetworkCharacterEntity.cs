using Photon.Pun;
using CyveVik.Core.Entities;

namespace CyveVik.App.Modules.Character.Entities
{
    /// <summary>
    /// Network copy of a player's character (made on every client by NetworkService): binds its view to that player's
    /// local character, mine or the other's, as soon as it exists, and unbinds it when the copy goes
    /// </summary>
    public class NetworkCharacterEntity : BaseEntity
    {
        private PhotonView _photonView;
        private BaseLocalCharacterEntity _boundCharacter;

        private void Awake()
        {
            _photonView = GetComponent<PhotonView>();
        }

        private void Update()
        {
            if (_boundCharacter == null)
            {
                _boundCharacter = _photonView.IsMine
                    ? CharacterModule.GetMyLocalCharacter()
                    : CharacterModule.GetOtherLocalCharacter(int.Parse(_photonView.Owner.UserId));

                if (_boundCharacter != null)
                {
                    _boundCharacter.BindWith(_photonView);
                }
            }
        }

        private void OnDestroy()
        {
            if (_boundCharacter != null && _boundCharacter.PhotonView == _photonView)
            {
                _boundCharacter.Unbind();
            }
        }
    }
}
