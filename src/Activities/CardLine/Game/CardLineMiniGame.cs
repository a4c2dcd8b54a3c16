/*
 * Declares an activity controller subclass with no members of its own.
 */
using TalreLin.School.Core.Activities;
using UnityEngine;
using UnityEngine.UI;

namespace TalreLin.School.Activities.CardLine.Game {
    public class CardLineMiniGame : ActivityController {

    }
}
