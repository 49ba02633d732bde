/*
 * Watering tool that works on the pivot tile of the selected soil. While it is held over soil, it
 * previews the cost by lowering potentialWater. While the left button is held, it waters the tile
 * when water remains and the tile is dry, not exhausted and not ready to harvest, and it calls the
 * crop's OnWater. A looping watering sound starts once per press. The loop stops when water runs
 * out, when the tile can no longer take water, or when the button is released.
 */
using UnityEngine;
using UnityEngine.Rendering;


public class WateringCan : ITool
{
    /// <summary>
    /// The watering loop's playing ID. A nonzero value means the loop was started and not yet
    /// stopped, which keeps it from being started twice.
    /// </summary>
    private uint wateringSFX = 0;

	public override void UpdateTool(bool controlsEnabled, bool isHeld, GameObject selectedObject) {
		// tool highlighting
		if( isHeld ) {
			// highlight effect doesn't exist
			if(selectedObject && selectedObject.CompareTag("SoilTile")) {
                Tile tile = this.gameManager.GetTileMap().GetPivotTile(selectedObject.GetComponent<Tile>());
				if(!tile.GetWatered() && gameManager.water > 0 && !tile.GetExhausted()) {
					gameManager.potentialWater--;
				}
			}
			// don't do actions worth anything if controls are disabled
			if(Input.GetMouseButton(0)) {

                if(gameManager.water > 0 && this.wateringSFX == 0 && selectedObject && selectedObject.CompareTag("SoilTile") && !selectedObject.GetComponent<Tile>().GetExhausted() && !selectedObject.GetComponent<Tile>().IsReadyToHarvest(true)) {
                    this.wateringSFX = AkSoundEngine.PostEvent("Play_Watering", this.gameObject);
                }

				if(selectedObject && selectedObject.CompareTag("SoilTile")) {
                    if(controlsEnabled) {
                        Tile tile = this.gameManager.GetTileMap().GetPivotTile(selectedObject.GetComponent<Tile>());
                        // water tile if we are able to
                        if( !tile.IsReadyToHarvest(true) && this.gameManager.water > 0 && !tile.GetWatered() && !tile.GetExhausted()) {
                            this.gameManager.WaterTile(tile.gameObject, true);
                            if( tile.GetOccupyingPlant() ) {
                                tile.GetOccupyingPlant().OnWater( tile );
                            }
                            VfxManager.PlayParticleEffect("Water", tile.coordinates);
                        }
                        // don't expend more water if we just watered the final tile or the tile just became exhausted
                        if( this.gameManager.water <= 0 || tile.GetExhausted() || tile.IsReadyToHarvest(true) ) {
                            // This check runs after watering, so the loop stops on the same frame
                            // the last water is spent or the tile becomes exhausted or ready to
                            // harvest.
                            if(this.wateringSFX != 0) {
                                this.wateringSFX = AkSoundEngine.PostEvent("Stop_OneWaterLoop", this.gameObject);
                                this.wateringSFX = 0;
                        }
                        }        
					}
				}
			}
		}
        
        // This is checked outside isHeld, so releasing the button still stops the loop even after
        // the tool has been put away.
        if(Input.GetMouseButtonUp(0)) {
            if(this.wateringSFX != 0) {
                this.wateringSFX = AkSoundEngine.PostEvent("Stop_OneWaterLoop", this.gameObject);
                this.wateringSFX = 0;
            }
        }
	}
}
