/*
 * Declares serializable UnityEvent subclasses with concrete argument types, so the Inspector can
 * show and wire them. They cover a sprite, a single character choice, a set of choices, and a
 * string paired with a bool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using Selbenix.Enigma.Selector;
using UnityEngine;

namespace Selbenix.Enigma.Events
{
    [Serializable]
    public class CharacterSpriteEvent : UnityEvent<Sprite>
    {

    }

    [Serializable]
    public class CharacterChooseEvent : UnityEvent<CharacterChoose>
    {

    }

    [Serializable]
    public class CharactersChooseEvent : UnityEvent<IEnumerable<CharacterChoose>>
    {

    }

    [Serializable]
    public class StringBoolEvent : UnityEvent<string, bool>
    {

    }
}
