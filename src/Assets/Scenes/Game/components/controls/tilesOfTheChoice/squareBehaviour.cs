/*
 * On a mouse click, sends the square's cell index and its parent board's type to
 * GameManager.moveMinion.
 */
using AURORS_kernel;
using System;
using UnityEngine;

namespace Assets.Scenes.Game.components.controls.tilesOfTheChoice
{
    public class squareBehaviour : MonoBehaviour
    {
        void OnMouseDown()
        {
            // The index is the part after the first '~' in the object name, e.g. "x~3" gives 3.
            int indexCell = Convert.ToInt32(name.Split('~')[1]);
            string type = ID.getIdInfo(transform.parent.name)["Type"];
            
            // Any parent type other than camp or portal sends the empty location.
            if(type == "camp"){
                Game.GameManager_.GameManager.moveMinion(ENTITY_ON_FIELD_LOCATION_TYPE.camp, indexCell);
            }
            else if(type == "portal"){
                Game.GameManager_.GameManager.moveMinion(ENTITY_ON_FIELD_LOCATION_TYPE.portal, indexCell);
            }
            else{
                Game.GameManager_.GameManager.moveMinion(ENTITY_ON_FIELD_LOCATION_TYPE.empty, indexCell);
            }
        }
    }
}
