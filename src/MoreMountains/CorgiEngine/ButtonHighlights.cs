/*
 * Drives one HUD button's sprite, its overlay alpha and its tooltip from the first player's input
 * and ability state. Start binds the component to LevelManager.Instance.Players[0] and caches that
 * player's stamina-weapon handler and Health. For the Ability4 button it also caches the scroll
 * user and subscribes InitializeScrollType to its cbGotScroll callback. On each unpaused frame,
 * Update picks a sprite from buttonType, the button's input state and the weapon type, then
 * UpdateCooldowns toggles buff overlays and UpdateCanUseAbility shows or hides the usable overlay.
 * Pointer enter and exit show or hide a tooltip through GUIManager, built from live ability
 * values.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    ///  Add this component to a HUD button and it'll highlight when its input is pressed, show whether the ability can be used,
    ///  toggle buff visuals and display a tooltip on hover.
    /// </summary>
    public class ButtonHighlights : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
    {
        
        /// <summary>
        /// Cached in Initialization from InputManager.Instance; Update reads the Block, Shoot, Swap
        /// and Ability1 to Ability5 button states from it.
        /// </summary>
        protected InputManager _inputManager;
        /// <summary>
        /// The Image on this same GameObject; every sprite change in this class goes through it, so
        /// the component expects an Image beside it.
        /// </summary>
        protected Image _image;
        /// <summary>
        /// Selects which branch of Update, UpdateCooldowns, UpdateCanUseAbility and OnPointerEnter
        /// applies to this instance, so the same class serves attack, block, ability, buff and icon
        /// buttons.
        /// </summary>
        public ButtonHighlightType buttonType;
        /// <summary>
        /// Mace sprites for Block, Attack and Ability3, the plain sprites for Ability1, Ability2
        /// and Ability5, and the Lightbolt pair for Ability4.
        /// </summary>
        public Sprite pressedImage;
        public Sprite normalImage;
        /// <summary>
        /// Used by Block and Attack for any weapon but the Mace, by Ability3 for the Hammer, and as
        /// the SealVigor pair for Ability4.
        /// </summary>
        public Sprite altPressedImage;
        public Sprite altNormalImage;
        /// <summary>
        /// Ability4 sprites for the SealFaith scroll.
        /// </summary>
        public Sprite alt2PressedImage;
        public Sprite alt2NormalImage;
        /// <summary>
        /// Ability4 sprites for LayOnHands; the released branches also show alt3NormalImage for the
        /// _COUT_ scroll type.
        /// </summary>
        public Sprite alt3PressedImage;
        public Sprite alt3NormalImage;
        /// <summary>
        /// Shown on Ability4 in place of any scroll sprite once HasAllGemstones is true, chosen by
        /// _cus.AmuletReady.
        /// </summary>
        public Sprite amuletReady;
        public Sprite amuletUsed;
        /// <summary>
        /// Ability4 sprite when the button is released with no charges left, or pressed while
        /// scrollType is _COUT_.
        /// </summary>
        public Sprite emptyImage;
        /// <summary>
        /// Charge label, rewritten only on Ability4 release and in InitializeScrollType.
        /// </summary>
        public Text textCharges;
        protected Character _character;
        /// <summary>
        /// Player's stamina-weapon handler: source of CurrentWeapon, Conviction and buff values,
        /// and the object Start reads the four ability components from.
        /// </summary>
        protected CharacterHandleStaminaWeapon _chsw;
        protected Health _health;
        /// <summary>
        /// Overlay toggled by UpdateCooldowns on buff buttons; it needs a LayoutElement, which is
        /// fetched on every frame.
        /// </summary>
        public CanvasGroup buff;
        /// <summary>
        /// Assigned only for Ability4 buttons; other button types keep it null, so code that reads
        /// it must stay inside Ability4 branches.
        /// </summary>
        protected CharacterUseScroll _cus;
        /// <summary>
        /// Overlay whose alpha UpdateCanUseAbility sets to 1 or 0 for ability buttons, so it must
        /// be assigned on those.
        /// </summary>
        public CanvasGroup canUseAbility;
        /// <summary>
        /// Replaces the ability sprite in Update while GlobalLevelList reports that ability as not
        /// unlocked.
        /// </summary>
        public Sprite lockedAbility;

        /// <summary>
        /// Conviction thresholds for Ability1, Ability2, Ability3 and Ability5, in that order,
        /// filled once in Start; index 3 belongs to Ability5, not Ability4.
        /// </summary>
        protected float[] AbilityCost;
        
        Color cVisible = new Color(1f,1f,1f,1f);
        Color cInvisible = new Color(1f,1f,1f,00f);

        /// <summary>
        /// Initialization
        /// </summary>
        protected virtual void Start()
        {
            // Runs first so that _image and _inputManager exist before the later steps and the
            // first Update.
            Initialization();

            // Binds the button to the first player, so a LevelManager with a populated Players
            // list must exist by Start.
            _character = LevelManager.Instance.Players[0];
            _chsw = _character.GetComponent<CharacterHandleStaminaWeapon>();
            _health = _character.GetComponent<Health>();

            // The subscription makes a scroll pickup refresh the sprite and charge label at once,
            // rather than on the next Ability4 release.
            if(buttonType == ButtonHighlightType.Ability4)
            {   _cus = _character.GetComponent<CharacterUseScroll>();
                _cus.cbGotScroll += InitializeScrollType;
            }

            //populates the abilitycost array (as time effects require division w/ a var)
            AbilityCost = new float[4];
            // The prayer, slam and smite components are looked up on the handler's GameObject, so
            // all four must sit on the player, even for buttons that never read AbilityCost.
            AbilityCost[0] = _chsw.GetComponent<CharacterInspiringPrayer>().ConvictionCost;
            // Healing Prayer is compared as cost per second of cast: a ConvictionCost of 30 over
            // an AbilityCastTime of 3 gives 10, so the button shows as usable at 10 Conviction. A
            // cast time of 0 with a positive cost gives positive infinity, so that check can never
            // pass.
            AbilityCost[1] = _chsw.GetComponent<CharacterHealingPrayer>().ConvictionCost/_chsw.GetComponent<CharacterHealingPrayer>().AbilityCastTime;
            AbilityCost[2] = _chsw.GetComponent<CharacterShieldSlam>().ConvictionCost;
            AbilityCost[3] = _chsw.GetComponent<CharacterSmite>().ConvictionCost;
        }

        /// <summary>
        /// Initialization
        /// </summary>
        protected virtual void Initialization()
        {   _image = GetComponent<Image>();  
            // InputManager.Instance must be live by Start, as it is cached here only once.
            _inputManager = InputManager.Instance;
        }


        /// <summary>
        /// On Update we get the input states and act accordingly
        /// </summary>
        protected virtual void Update()
        {
            // While paused nothing here runs, so sprites and overlays keep their last state until
            // play resumes.
            if (PersistentSingleton<GameManager>.Instance.Paused) { return; }

            // Block and Attack change only on the frame their button goes down or up, so the
            // sprite holds between those edges; the Mace gets the primary pair and any other
            // weapon the alt pair.
            if(buttonType == ButtonHighlightType.Block && _inputManager.BlockButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {   if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Mace)
                {_image.sprite = pressedImage;}
                else
                {_image.sprite = altPressedImage;}
            }
            if(buttonType == ButtonHighlightType.Block && _inputManager.BlockButton.State.CurrentState == MMInput.ButtonStates.ButtonUp)
            {   if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Mace)
                {_image.sprite = normalImage;}
                else
                {_image.sprite = altNormalImage;}
            }
            // Same edge-driven swap as Block, keyed to the Shoot button.
            if(buttonType == ButtonHighlightType.Attack && _inputManager.ShootButton.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {   if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Mace)
                {_image.sprite = pressedImage;}
                else
                {_image.sprite = altPressedImage;}
            }
            // On Shoot release the Attack button returns to the idle sprite that matches the
            // equipped weapon.
            if(buttonType == ButtonHighlightType.Attack && _inputManager.ShootButton.State.CurrentState == MMInput.ButtonStates.ButtonUp)
            {   if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Mace)
                {_image.sprite = normalImage;}
                else
                {_image.sprite = altNormalImage;}
            }

            //sunder highlight on-button-hit                
            if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Mace && buttonType == ButtonHighlightType.Ability3)
            {   if(_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
                    {_image.sprite = pressedImage;}
                else if(_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonUp || _inputManager.SwapButton.State.CurrentState == MMInput.ButtonStates.ButtonUp)
                    {_image.sprite = normalImage;}
            } 
            
            //shield slam highlight on-button-hit
            if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Hammer && buttonType == ButtonHighlightType.Ability3)
            {   if(_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
                    {_image.sprite = altPressedImage;}
                else if(_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonUp || _inputManager.SwapButton.State.CurrentState == MMInput.ButtonStates.ButtonUp)
                    {_image.sprite = altNormalImage;}
            }

            // Ability1, 2, 5 and, with any weapon but the hammer, 3 are set every frame from the
            // held state, so releasing the button restores the normal sprite on the next frame.
            if(buttonType == ButtonHighlightType.Ability1)
                {if(_inputManager.Ability1Button.State.CurrentState == MMInput.ButtonStates.ButtonPressed)
                    {_image.sprite = pressedImage;}
                else
                    {_image.sprite = normalImage;}
            }
            // Like Ability1, these buttons are set from the held state on every frame, so they
            // leave the pressed sprite on the first frame after release.
            if(buttonType == ButtonHighlightType.Ability2)
                {if(_inputManager.Ability2Button.State.CurrentState == MMInput.ButtonStates.ButtonPressed)
                    {_image.sprite = pressedImage;}
                else
                    {_image.sprite = normalImage;}
            }
            // Excluding the Hammer stops this per-frame check from overwriting the alt sprites set
            // by the Hammer branch above. For any other weapon it runs after the edge branch, so
            // its result is the one that shows.
            if(buttonType == ButtonHighlightType.Ability3 && _chsw.CurrentWeapon.StaminaWeaponType != WeaponTypes.Hammer)
                {if(_inputManager.Ability3Button.State.CurrentState == MMInput.ButtonStates.ButtonPressed)
                    {_image.sprite = pressedImage;}
                else
                    {_image.sprite = normalImage;}
            }
            if(buttonType == ButtonHighlightType.Ability5)
                {if(_inputManager.Ability5Button.State.CurrentState == MMInput.ButtonStates.ButtonPressed)
                    {_image.sprite = pressedImage;}
                else
                    {_image.sprite = normalImage;}
            }

            // Runs after the input branches, so a locked ability shows lockedAbility even while
            // its button is held. Indices 0 to 3 map to Ability1, 2, 3 and 5, and the step is
            // skipped when no GlobalLevelList exists.
            if(GlobalLevelList.Instance != null)
            {   if( (buttonType == ButtonHighlightType.Ability1 && !GlobalLevelList.Instance.AbilityUnlocked[0]) 
                || (buttonType == ButtonHighlightType.Ability2 && !GlobalLevelList.Instance.AbilityUnlocked[1])
                || (buttonType == ButtonHighlightType.Ability3 && !GlobalLevelList.Instance.AbilityUnlocked[2])
                || (buttonType == ButtonHighlightType.Ability5 && !GlobalLevelList.Instance.AbilityUnlocked[3]) )

                {_image.sprite = lockedAbility;}
            }

            //resetting button highlights on inventory up (new weapon equip)
            if(buttonType == ButtonHighlightType.Attack && _inputManager.SwapButton.State.CurrentState == MMInput.ButtonStates.ButtonUp)
            {UpdateAbilityVisualsOnSwap();}
            // On Swap release both Attack and Block fall back to the idle sprite of the newly
            // equipped weapon. This runs after the edge checks, so it wins on that frame.
            if(buttonType == ButtonHighlightType.Block && _inputManager.SwapButton.State.CurrentState == MMInput.ButtonStates.ButtonUp)
            {UpdateAbilityVisualsOnSwap();}

            //utility scroll visuals
            if(buttonType == ButtonHighlightType.Ability4 && GlobalLevelList.Instance.HasAllGemstones())
            {   if(_cus.AmuletReady)
                {_image.sprite = amuletReady;}
                else
                {_image.sprite = amuletUsed;}
            }
            // On release, Ability4 shows the amulet once all gemstones are held, otherwise the
            // scroll type's sprite while charges remain, else emptyImage. The charge label is
            // refreshed on every release.
            if(buttonType == ButtonHighlightType.Ability4 && _inputManager.Ability4Button.State.CurrentState == MMInput.ButtonStates.ButtonUp)
            {   if(GlobalLevelList.Instance.HasAllGemstones())
                {   if(_cus.AmuletReady)
                    {_image.sprite = amuletReady;}
                    else
                    {_image.sprite = amuletUsed;}
                }
                else if(_cus.charges > 0)
                {   switch (_cus.scrollType)
                    {   case ScrollType.Lightbolt:
                            _image.sprite = normalImage;
                            break;
                        case ScrollType.SealVigor:
                            _image.sprite = altNormalImage;
                            break;
                        case ScrollType.SealFaith:
                            _image.sprite = alt2NormalImage;
                            break;
                        case ScrollType.LayOnHands:
                            _image.sprite = alt3NormalImage;
                            break;
                        case ScrollType._COUT_:
                            _image.sprite = alt3NormalImage;
                            break;
                    }
                }
                else 
                {_image.sprite = emptyImage;}

                // Concatenating with string.Empty turns the charge count into text for the label.
                textCharges.text = string.Empty + _cus.charges;
            }

            // On press the sprite switches to the scroll's pressed variant without checking
            // charges; with all gemstones the amulet sprite shows instead, by the same AmuletReady
            // test.
            if(buttonType == ButtonHighlightType.Ability4 && _inputManager.Ability4Button.State.CurrentState == MMInput.ButtonStates.ButtonDown)
            {   if(GlobalLevelList.Instance.HasAllGemstones())
                {   if(_cus.AmuletReady)
                    {_image.sprite = amuletReady;}
                    else
                    {_image.sprite = amuletUsed;}
                }
                else
                {   switch (_cus.scrollType)
                    {   case ScrollType.Lightbolt:
                            _image.sprite = pressedImage;
                            break;
                        case ScrollType.SealVigor:
                            _image.sprite = altPressedImage;
                            break;
                        case ScrollType.SealFaith:
                            _image.sprite = alt2PressedImage;
                            break;
                        case ScrollType.LayOnHands:
                            _image.sprite = alt3PressedImage;
                            break;
                        case ScrollType._COUT_:
                            // While pressed, _COUT_ shows emptyImage, whereas the released
                            // branches give it alt3NormalImage.
                            _image.sprite = emptyImage;
                            break;
                    }
                }
            }

            //update on-button buff visuals
            UpdateCooldowns();

            //black out ability buttons if not enough conviction to use
            UpdateCanUseAbility();
        }

        /// <summary>
        /// Sets the released sprite for the current scroll type and refreshes the charge label.
        /// Unlike Update's release branch, it does not consult gemstones or charges, so the scroll
        /// sprite shows even at zero charges.
        /// </summary>
        public void InitializeScrollType()
        {   switch (_cus.scrollType)
                {   case ScrollType.Lightbolt:
                        _image.sprite = normalImage;
                        break;
                    case ScrollType.SealVigor:
                        _image.sprite = altNormalImage;
                        break;
                    case ScrollType.SealFaith:
                        _image.sprite = alt2NormalImage;
                        break;
                    case ScrollType.LayOnHands:
                        _image.sprite = alt3NormalImage;
                        break;
                    case ScrollType._COUT_:
                        _image.sprite = alt3NormalImage;
                        break;
                }
            textCharges.text = string.Empty + _cus.charges;
        }

        /// <summary>
        /// Shows canUseAbility only when the ability is unlocked and Conviction meets its
        /// AbilityCost entry: with AbilityCost[2] at 25, a Conviction of 24 hides the overlay and
        /// 25 shows it. Ability4 ignores Conviction and depends only on gemstones and AmuletReady.
        /// </summary>
        private void UpdateCanUseAbility()
        {   //sprite alpha will be determined by whether or not you can use the ability

            if(buttonType == ButtonHighlightType.Ability1)
            {if(_chsw.Conviction >= AbilityCost[0] && GlobalLevelList.Instance.AbilityUnlocked[0]){canUseAbility.alpha = 1;}else{canUseAbility.alpha = 0;}}
            if(buttonType == ButtonHighlightType.Ability2)
            {if(_chsw.Conviction >= AbilityCost[1] && GlobalLevelList.Instance.AbilityUnlocked[1]){canUseAbility.alpha = 1;}else{canUseAbility.alpha = 0;}}
            if(buttonType == ButtonHighlightType.Ability3)
            {if(_chsw.Conviction >= AbilityCost[2] && GlobalLevelList.Instance.AbilityUnlocked[2]){canUseAbility.alpha = 1;}else{canUseAbility.alpha = 0;}}
            // Ability5 uses index 3, following the order in which Start fills AbilityCost.
            if(buttonType == ButtonHighlightType.Ability5)
            {if(_chsw.Conviction >= AbilityCost[3] && GlobalLevelList.Instance.AbilityUnlocked[3]){canUseAbility.alpha = 1;}else{canUseAbility.alpha = 0;}}

            //utility scroll depends on if they have all the gems
            if(buttonType == ButtonHighlightType.Ability4)
            {   if(GlobalLevelList.Instance.HasAllGemstones() && _cus.AmuletReady)
                {canUseAbility.alpha = 1;}
                else
                {canUseAbility.alpha = 0;}
            }
        }

        /// <summary>
        /// Shows a buff overlay while its effect is active and hides it otherwise. Setting
        /// LayoutElement.ignoreLayout along with alpha lets a parent layout group close the gap a
        /// hidden buff would leave.
        /// </summary>
        private void UpdateCooldowns()
        {
            //update on-button buff visuals
            if(buttonType == ButtonHighlightType.InspiringBuff)
            {   if(_chsw.DamageBuff > 1f)
                {buff.alpha = 1;buff.GetComponent<LayoutElement>().ignoreLayout = false;}
                else
                {buff.alpha = 0;buff.GetComponent<LayoutElement>().ignoreLayout = true;}
            }            
            // HammerCritBuff is a flag, while the other buffs are compared against a neutral
            // value.
            if(buttonType == ButtonHighlightType.CritBuff)
            {   if(_chsw.HammerCritBuff)
                {buff.alpha = 1;buff.GetComponent<LayoutElement>().ignoreLayout = false;}
                else
                {buff.alpha = 0;buff.GetComponent<LayoutElement>().ignoreLayout = true;}
            }            
            // Shown for any positive shield on the player's Health; a shield of 0 hides it.
            if(buttonType == ButtonHighlightType.ShieldBuff)
            {   if(_health.ShieldValue > 0)
                {buff.alpha = 1;buff.GetComponent<LayoutElement>().ignoreLayout = false;}
                else
                {buff.alpha = 0;buff.GetComponent<LayoutElement>().ignoreLayout = true;}
            }            
            // A multiplier above 1 means regeneration is boosted, so exactly 1 keeps the overlay
            // hidden.
            if(buttonType == ButtonHighlightType.StaminaRegenBuff)
            {   if(_chsw.StaminaRegenMultiplier > 1f)
                {buff.alpha = 1;buff.GetComponent<LayoutElement>().ignoreLayout = false;}
                else
                {buff.alpha = 0;buff.GetComponent<LayoutElement>().ignoreLayout = true;}
            }
        }

        /// <summary>
        /// Sets altNormalImage for the Hammer and normalImage for the Mace; any other weapon type
        /// leaves the sprite as it was.
        /// </summary>
        public void UpdateAbilityVisualsOnSwap(){
            if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Hammer)
            {_image.sprite = altNormalImage;}
            if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Mace)
            {_image.sprite = normalImage;}
        }

        /// <summary>
        /// Builds the tooltip for this buttonType from live weapon and ability values, then writes
        /// it to GUIManager.tTooltip after calling ShowTooltip.
        /// </summary>
        public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // if our canvas is turned off, we don't show the item description
            if (GetComponent<CanvasGroup>() != null)
            {if (GetComponent<CanvasGroup>().alpha == 0){ return; }}

            // The tooltip is skipped only when a CanvasGroup on this object is fully transparent;
            // a button without a CanvasGroup always shows it.
            GUIManager.Instance.ShowTooltip();

            // Button types with no case, and weapons other than the Mace and Hammer, leave the
            // tooltip text empty.
            string description = string.Empty;
            switch(buttonType)
            {
            case ButtonHighlightType.Attack:
                // The damage line casts the current weapon to StaminaMeleeWeapon to read
                // DamageCaused, so the equipped weapon must be of that type.
                if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Mace)
                {description = "<color=white>Mace Attack</color>\n" +
                "Stamina Cost:<color=white>" + _chsw.CurrentWeapon.StaminaCost + "</color>\n" +
                "Damage: <color=white>" + (_chsw.CurrentWeapon as StaminaMeleeWeapon).DamageCaused + "</color>" + "<color=green>(+" + _chsw.CurrentWeapon.DmgModifierCombo1 + ")(+" + _chsw.CurrentWeapon.DmgModifierCombo2 + ")</color>\n" +
                "Grants a 5% Max Health shield on 3rd combo swing for 5 seconds.";}
                if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Hammer)
                {description = "<color=white>Hammer Attack</color>\n" +
                "Stamina Cost:<color=white>" + _chsw.CurrentWeapon.StaminaCost + "</color>\n"  +
                "Damage: <color=white>" + (_chsw.CurrentWeapon as StaminaMeleeWeapon).DamageCaused + "</color>" + "<color=green>(+" + _chsw.CurrentWeapon.DmgModifierCombo1 + ")(+" + _chsw.CurrentWeapon.DmgModifierCombo2 + ")</color>\n"  + 
                "Grants a +50% crit chance for 5 seconds.";}
                break;
            case ButtonHighlightType.Block:
                if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Mace)
                {description = "<color=white>Repel</color>\n" +
                "Stamina to activate:<color=white>" + _chsw.CurrentWeapon.StaminaCost + "</color>\n" + 
                "Shields you against most types of damage.";}
                // The Hammer block text shows SecondaryStaminaCost, while the Mace text shows
                // StaminaCost.
                if(_chsw.CurrentWeapon.StaminaWeaponType == WeaponTypes.Hammer)
                {description = "<color=white>Might Smash</color>\n" +
                "Stamina to activate:<color=white>" + _chsw.CurrentWeapon.SecondaryStaminaCost + "</color>\n" + 
                "A powerful blow that deals moderate amounts of damage and knocks back enemies.";}
                break;
            case ButtonHighlightType.Ability1:
                description = "<color=white>Inspiring Prayer</color>\n" +
                "Conviction Cost:<color=yellow> " + _character.GetComponent<CharacterInspiringPrayer>().ConvictionCost + "</color>\n" +
                "Grants x" + _character.GetComponent<CharacterInspiringPrayer>().DamageBuff + " damage for " + 
                _character.GetComponent<CharacterInspiringPrayer>().DamageBuffDuration + " seconds."; break;
            // The heal rate is shown as a percent: base HealPercentPerSecond plus 0.007 per point
            // in the abilities skill, times 100. For example, 0.02 with 2 points gives (0.02 +
            // 0.014) * 100, about 3.4 per second.
            case ButtonHighlightType.Ability2:
                description = "<color=white>Healing Prayer</color>\n" +
                "Conviction Cost:<color=yellow> " + _character.GetComponent<CharacterHealingPrayer>().ConvictionCost + "</color>\n" +
                "Heals for " +
                ((_character.GetComponent<CharacterHealingPrayer>().HealPercentPerSecond + (0.007f * GlobalLevelList.Instance.skills["abilities"]) )*100 ) + 
                "% of max health per second for " +
                _character.GetComponent<CharacterHealingPrayer>().AbilityCastTime + " seconds."; break;
            case ButtonHighlightType.KeyIcon:
                description = "You found a key. It is probably useful to open a gate somewhere in the world."; break;
            case ButtonHighlightType.Ability3:
                description = "<color=white>Righteous Blow</color>\n" +
                "Conviction Cost:<color=white> " + _character.GetComponent<CharacterShieldSlam>().ConvictionCost + "</color>\n" +
                "Stuns enemies in front of you for 3 seconds."; break;
            case ButtonHighlightType.Ability5:
                description = "<color=white>Smite</color>\n" +
                "Conviction Cost:<color=white> " + _character.GetComponent<CharacterSmite>().ConvictionCost + "</color>\n" +
                "Deals " + _character.GetComponent<CharacterSmite>().Damage + 
                " to all enemies in an area in front of you."; break;
            // With all gemstones the amulet text replaces any scroll text, matching the sprite
            // choice in Update.
            case ButtonHighlightType.Ability4:
                if(GlobalLevelList.Instance.HasAllGemstones())
                {description = "<color=white>The Amulet of Valur</color>\n" +
                "Unleash the power of the Amulet of Valur to deal massive damage to Magrath.";}
                else
                {   switch(_cus.scrollType)
                    {
                        case ScrollType.Lightbolt:
                            description = "<color=white>Lightbolt</color>\n" +
                            "Fire a damaging bolt of energy at enemies in front of you (3 charges).";break;
                        case ScrollType.SealVigor:
                            description = "<color=white>Seal of Vigor</color>\n" +
                            "Enhance your stamina regeneration by 50% for 1 minute (3 charges).";break;
                        case ScrollType.SealFaith:
                            description = "<color=white>Seal of Faith</color>\n" +
                            "Fill your conviction to its maximum value (3 charges).";break;
                        case ScrollType.LayOnHands:
                            description = "<color=white>Lay on Hands</color>\n" +
                            "Fully heal yourself to your maximum life value (1 charge).";break;
                        case ScrollType._COUT_:
                            description = "<color=white>Ability Scrolls</color>\n" +
                            "Find special ability scrolls in the world to gain their power";break;
                    }
                }
                break;
            case ButtonHighlightType.ShieldBuff:
                description = "You are shielded against most types of damage.";break;
            case ButtonHighlightType.CritBuff:
                description = "Your critical hit chance is increased by 50%.";break;
            case ButtonHighlightType.InspiringBuff:
                // The percentage is 50 plus 5 per abilities skill point, so 2 points reads 60%. It
                // is computed here, not read from DamageBuff.
                description = "You deal " + (50 + (5 * GlobalLevelList.Instance.skills["abilities"])) + "% extra damage.";break;
            case ButtonHighlightType.StaminaRegenBuff:
                description = "Your stamina is regenerating 50% faster.";break;
            case ButtonHighlightType.JournalIcon:
                description = "Open your journal to consult your findings so far.";break;
            case ButtonHighlightType.SkillsIcon:
                description = "Open your skills menu to assign and review your Sigil allocation.";break;
            case ButtonHighlightType.LoreIcon:
                description = "Review the scraps of lore you found in your adventures.";break;
            case ButtonHighlightType.ConvictionGlobe:
                description = "This is your conviction. It is generated when you hit enemies with your weapon and decays while you are out of combat. Conviction is used to power your abilities, once you have unlocked them via sigils.";break;
            }
            GUIManager.Instance.tTooltip.text = description;
        }

        /// <summary>
        /// Hides the tooltip even when OnPointerEnter returned early without showing one.
        /// </summary>
        public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            GUIManager.Instance.HideTooltip();
        }

        /// <summary>
        /// Toggles GUIManager.TooltipBox directly with fixed text, apart from the ShowTooltip and
        /// HideTooltip path used by the pointer handlers.
        /// </summary>
        public void PointerEnter()
        {
            GUIManager.Instance.TooltipBox.SetActive(true);
            GUIManager.Instance.tTooltip.text = "TooltipText here";
        }

        /// <summary>
        /// Counterpart to PointerEnter: deactivates TooltipBox directly.
        /// </summary>
        public void PointerExit()
        {   
            GUIManager.Instance.TooltipBox.SetActive(false);
        }

    }

}
