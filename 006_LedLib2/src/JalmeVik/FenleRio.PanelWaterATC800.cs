/*
 * Builds LED effect settings for an N30 panel, N30 water blocks, N306/N307 Seltevia cards and an
 * ATC800 fan and top-cover unit from a list of colour-scene entries. Each public method returns
 * failure at once when bInitSucc is false. Otherwise it copies speed and brightness from the first
 * entry, and pattern-specific colours or direction from the list, into a config field kept on the
 * instance. Because these fields persist and several are shared between methods or cards, any
 * value a call does not overwrite keeps what an earlier call stored. The panel and N307 methods
 * send the finished config through InvkGvLedApi, the water method hands a per-card config to a
 * helper, and the N306 and ATC800 methods only update stored configs and return a status.
 */
using LedLib2.LED_V4;
using System.Collections.Generic;

namespace LedLib2.JalmeVik
{
    /// <summary>
    /// LED peripherals
    /// </summary>
    public partial class FenleRio
    {
        /// <summary>
        /// Background colour sent with the text-mode config when the panel is in mode 5. Only a
        /// division-8 call sets it, and both division-5 and division-8 calls send it again later.
        /// Both cards share this one field.
        /// </summary>
        private uint n30_panel_bk_color;
        /// <summary>
        /// One water config per card (fields for cards 1 to 4), passed by ref to
        /// inner_AdvSetN30WaterMode, so whatever the helper leaves in it stays with that card for
        /// the next call.
        /// </summary>
        private GVLED_N30WATER_CFG n30wat_card1_cfg;
        private GVLED_N30WATER_CFG n30wat_card2_cfg;
        private GVLED_N30WATER_CFG n30wat_card3_cfg;
        private GVLED_N30WATER_CFG n30wat_card4_cfg;
        /// <summary>
        /// Main-area config for the first Seltevia card. Both the N307 and the N306 methods write
        /// it, so values one of them stores stay in place for the other.
        /// </summary>
        private GVLED_N30WATER_CFG n307aor_card1_cfg;
        /// <summary>
        /// Side-area (area 4) config for the first card, used only by the N306 method when the
        /// division is outside 0..2.
        /// </summary>
        private GVLED_N30WATER_CFG n307aor_card1_side_cfg;
        /// <summary>
        /// Second-card counterparts, chosen whenever select_card is nonzero.
        /// </summary>
        private GVLED_N30WATER_CFG n307aor_card2_cfg;
        private GVLED_N30WATER_CFG n307aor_card2_side_cfg;
        /// <summary>
        /// ATC800 config for every division other than 8. The colour-shift and radiate patterns
        /// also write it when the division is 8.
        /// </summary>
        private GVLED_ATC800CFG atc800_fan_config;
        /// <summary>
        /// ATC800 config for division 8, which the parameter doc calls the top cover.
        /// </summary>
        private GVLED_ATC800CFG atc800_aor_config;
        /// <summary>
        /// Panel config rebuilt on every call. It is sent for divisions 5..7 when the panel is not
        /// in mode 5, and both cards share it.
        /// </summary>
        private GVLED_N30_CFG n30_panel_cfg;
        /// <summary>
        /// Text-mode config. It is filled only by a division-5 call made while the panel reports
        /// mode 5, and division 8 sends again whatever it holds.
        /// </summary>
        private GVLED_N30_CFG n30_panel_text_mode_cfg;

        /// <summary>
        /// Set N30 panel mode to specified division
        /// </summary>
        /// <param name="select_card">Select VGA card, [0] GPU 1st card, [1] GPU 2nd card</param>
        public GVLED_RESULT AdvancedSetN30PanelMode(int iDivision, N30_Pattern mode, List<Color_Sceenes_class> lstCSData, int select_card = 0)
        {
            // This initial OK is replaced by the panel-mode query below. If no area-set call
            // follows, for example for an unlisted panel mode, the query's result is what the
            // method returns.
            GVLED_RESULT gvResult = GVLED_RESULT.GV_LED_API_OK;

            // Filled by GvVGAN30GetPanelMode. The value 5 routes divisions 5 and 8 to the
            // text-mode path.
            int n30PanelMode = 0;
            int n30PanelStatus = 0;
            uint profColor;
            int i1;

            // Returns before any config is touched, so a failed initialisation leaves every stored
            // setting unchanged.
            if (!bInitSucc)
                return GVLED_RESULT.GV_LED_API_FAIL;

            // n30_panel_cfg is updated on every call, even on paths that never send it, such as
            // division 8 or division 5 in text mode.
            n30_panel_cfg.nType = (int)mode;
            // lstCSData needs at least one entry. An empty list makes the List indexer throw.
            n30_panel_cfg.nSpeed = lstCSData[0].Speed;
            // Brightness is derived as (Bri + 1) * 10. For example, Bri 0 gives 10 and Bri 4 gives
            // 50.
            n30_panel_cfg.nBright = (lstCSData[0].Bri + 1) * 10;
            // Patterns not listed here, such as pulsing or flash, only get type, speed and
            // brightness. Their colours and direction stay as an earlier call left them.
            switch (mode)
            {
                case N30_Pattern.TYPE_N30_CONSISTENT:
                    n30_panel_cfg.nClrCount = 1;
                    // The mask keeps the low 24 bits and drops the top byte. PatchColorForN30Panel
                    // then adjusts the value in place before it is stored in slot 0.
                    profColor = lstCSData[0].Color & 0xffffff;
                    PatchColorForN30Panel(ref profColor);
                    n30_panel_cfg.lClrArr[0] = profColor;
                    break;
                case N30_Pattern.TYPE_N30_WAVE:
                    // Wave takes only a direction, from the first entry's Scenes_type, and keeps
                    // earlier colours.
                    n30_panel_cfg.nDir = lstCSData[0].Scenes_type;
                    break;
                case N30_Pattern.TYPE_N30_GRADIENT:
                    n30_panel_cfg.nDir = lstCSData[0].Scenes_type;
                    profColor = lstCSData[0].Color & 0xffffff;
                    PatchColorForN30Panel(ref profColor);
                    n30_panel_cfg.lClrArr[0] = profColor;
                    break;
                // Reads entries 0..2, so the list needs at least three entries. Each colour is
                // masked and patched in turn into slots 0..2.
                case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                    n30_panel_cfg.nDir = lstCSData[0].Scenes_type;
                    n30_panel_cfg.nClrCount = 3;
                    for (i1 = 0; i1 < 3; i1++)
                    {
                        profColor = lstCSData[i1].Color & 0xffffff;
                        PatchColorForN30Panel(ref profColor);
                        n30_panel_cfg.lClrArr[i1] = profColor;
                    }
                    break;
                default:
                    break;
            }

            // On an N307 Seltevia card the division is shifted up by one so the same 5..8 switch
            // applies; for example, division 4 becomes 5. The test checks both card types,
            // whichever card select_card picks.
            if (GraphicsType == GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA || Graphics2Type == GB_LED_PERIPHERALS.DEVICE_VGA_N307_SELTEVIA_2)
            {
                iDivision += 1;
            }

            // Zero selects the first card. Any other value takes the else branch, which uses the
            // second card.
            if (select_card == 0)
            {
                // The panel mode the card reports decides which area code is sent. Its status
                // stays in gvResult until an area-set call replaces it.
                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30GetPanelMode(((int)GraphicsType), ref n30PanelMode, ref n30PanelStatus);
                // Only divisions 5..8, counted after the shift, are handled. Any other value
                // returns failure without sending anything.
                switch (iDivision)
                {
                    // Division 5 does one of two things: in panel mode 5 it edits and sends the
                    // text-mode config, otherwise it sets the first area of the current layout.
                    case 5:
                        if (n30PanelMode == 5)
                        {
                            // The text-mode config is built separately from n30_panel_cfg so that
                            // division 8 can send it again later with a new background.
                            n30_panel_text_mode_cfg.nType = (int)mode;
                            n30_panel_text_mode_cfg.nSpeed = lstCSData[0].Speed;
                            n30_panel_text_mode_cfg.nBright = (lstCSData[0].Bri + 1) * 10;
                            switch (mode)
                            {
                                case N30_Pattern.TYPE_N30_CONSISTENT:
                                    n30_panel_text_mode_cfg.nClrCount = 1;
                                    profColor = lstCSData[0].Color & 0xffffff;
                                    PatchColorForN30Panel(ref profColor);
                                    n30_panel_text_mode_cfg.lClrArr[0] = profColor;
                                    break;
                                case N30_Pattern.TYPE_N30_WAVE:
                                    n30_panel_text_mode_cfg.nDir = lstCSData[0].Scenes_type;
                                    break;
                                case N30_Pattern.TYPE_N30_GRADIENT:
                                    n30_panel_text_mode_cfg.nDir = lstCSData[0].Scenes_type;
                                    profColor = lstCSData[0].Color & 0xffffff;
                                    PatchColorForN30Panel(ref profColor);
                                    n30_panel_text_mode_cfg.lClrArr[0] = profColor;
                                    break;
                                case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                    n30_panel_text_mode_cfg.nDir = lstCSData[0].Scenes_type;
                                    n30_panel_text_mode_cfg.nClrCount = 3;
                                    for (i1 = 0; i1 < 3; i1++)
                                    {
                                        profColor = lstCSData[i1].Color & 0xffffff;
                                        PatchColorForN30Panel(ref profColor);
                                        n30_panel_text_mode_cfg.lClrArr[i1] = profColor;
                                    }
                                    break;
                                // These patterns are rejected in text mode. The early return
                                // leaves the text-mode type, speed and brightness already changed
                                // but unsent.
                                case N30_Pattern.TYPE_N30_PULSING:
                                case N30_Pattern.TYPE_N30_FLASH:
                                case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                                case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                case N30_Pattern.TYPE_N30_PACMAN:
                                    return GVLED_RESULT.GV_LED_API_FAIL;
                            }
                            // Area code 5 sends the text-mode config with the stored background,
                            // which is whatever the last division-8 call set (initially the
                            // field's default).
                            gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 5, n30_panel_text_mode_cfg, n30_panel_bk_color);
                        }
                        else
                        {
                            // The area code holds the panel mode in its high hex digit and the
                            // area in its low digit. For example, MODE_2 with division 5 gives
                            // 0x21. A panel mode matching none of the three constants sends
                            // nothing.
                            switch ((N30_Panel_Mode)n30PanelMode)
                            {
                                case N30_Panel_Mode.TYPE_N30_MODE_1:
                                    gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x11, n30_panel_cfg, 0);
                                    break;
                                case N30_Panel_Mode.TYPE_N30_MODE_2:
                                    gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x21, n30_panel_cfg, 0);
                                    break;
                                case N30_Panel_Mode.TYPE_N30_MODE_3:
                                    gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x31, n30_panel_cfg, 0);
                                    break;
                            }
                        }
                        break;
                    // Division 6 uses low digit 2. For example, MODE_3 gives 0x32.
                    case 6:
                        switch ((N30_Panel_Mode)n30PanelMode)
                        {
                            case N30_Panel_Mode.TYPE_N30_MODE_1:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x12, n30_panel_cfg, 0);
                                break;
                            case N30_Panel_Mode.TYPE_N30_MODE_2:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x22, n30_panel_cfg, 0);
                                break;
                            case N30_Panel_Mode.TYPE_N30_MODE_3:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x32, n30_panel_cfg, 0);
                                break;
                        }
                        break;
                    // Division 7 uses low digit 3. For example, MODE_1 gives 0x13.
                    case 7:
                        switch ((N30_Panel_Mode)n30PanelMode)
                        {
                            case N30_Panel_Mode.TYPE_N30_MODE_1:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x13, n30_panel_cfg, 0);
                                break;
                            case N30_Panel_Mode.TYPE_N30_MODE_2:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x23, n30_panel_cfg, 0);
                                break;
                            case N30_Panel_Mode.TYPE_N30_MODE_3:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 0x33, n30_panel_cfg, 0);
                                break;
                        }
                        break;
                    // Division 8 only stores a new background from the first entry's masked,
                    // patched colour and sends the existing text-mode config with it. Outside
                    // panel mode 5 it sends nothing and returns the query status.
                    case 8:
                        if (n30PanelMode == 5)
                        {
                            profColor = lstCSData[0].Color & 0xffffff;
                            PatchColorForN30Panel(ref profColor);
                            n30_panel_bk_color = profColor;
                            gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)GraphicsType), 5, n30_panel_text_mode_cfg, n30_panel_bk_color);
                        }
                        break;
                    default:
                        return GVLED_RESULT.GV_LED_API_FAIL;
                }
            }
            else
            {
                // Second card: the same steps against Graphics2Type. It uses the same shared
                // panel, text-mode and background fields, so settings made for one card carry into
                // calls for the other.
                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30GetPanelMode(((int)Graphics2Type), ref n30PanelMode, ref n30PanelStatus);
                switch (iDivision)
                {
                    // As for the first card: text-mode edit in panel mode 5, otherwise area 1 of
                    // the current layout.
                    case 5:
                        if (n30PanelMode == 5)
                        {
                            n30_panel_text_mode_cfg.nType = (int)mode;
                            n30_panel_text_mode_cfg.nSpeed = lstCSData[0].Speed;
                            n30_panel_text_mode_cfg.nBright = (lstCSData[0].Bri + 1) * 10;
                            switch (mode)
                            {
                                case N30_Pattern.TYPE_N30_CONSISTENT:
                                    n30_panel_text_mode_cfg.nClrCount = 1;
                                    profColor = lstCSData[0].Color & 0xffffff;
                                    PatchColorForN30Panel(ref profColor);
                                    n30_panel_text_mode_cfg.lClrArr[0] = profColor;
                                    break;
                                case N30_Pattern.TYPE_N30_WAVE:
                                    n30_panel_text_mode_cfg.nDir = lstCSData[0].Scenes_type;
                                    break;
                                case N30_Pattern.TYPE_N30_GRADIENT:
                                    n30_panel_text_mode_cfg.nDir = lstCSData[0].Scenes_type;
                                    profColor = lstCSData[0].Color & 0xffffff;
                                    PatchColorForN30Panel(ref profColor);
                                    n30_panel_text_mode_cfg.lClrArr[0] = profColor;
                                    break;
                                case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                                    n30_panel_text_mode_cfg.nDir = lstCSData[0].Scenes_type;
                                    n30_panel_text_mode_cfg.nClrCount = 3;
                                    for (i1 = 0; i1 < 3; i1++)
                                    {
                                        profColor = lstCSData[i1].Color & 0xffffff;
                                        PatchColorForN30Panel(ref profColor);
                                        n30_panel_text_mode_cfg.lClrArr[i1] = profColor;
                                    }
                                    break;
                                case N30_Pattern.TYPE_N30_PULSING:
                                case N30_Pattern.TYPE_N30_FLASH:
                                case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                                case N30_Pattern.TYPE_N30_DUAL_FLASH:
                                case N30_Pattern.TYPE_N30_PACMAN:
                                    return GVLED_RESULT.GV_LED_API_FAIL;
                            }
                            gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 5, n30_panel_text_mode_cfg, n30_panel_bk_color);
                        }
                        else
                        {
                            switch ((N30_Panel_Mode)n30PanelMode)
                            {
                                case N30_Panel_Mode.TYPE_N30_MODE_1:
                                    gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x11, n30_panel_cfg, 0);
                                    break;
                                case N30_Panel_Mode.TYPE_N30_MODE_2:
                                    gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x21, n30_panel_cfg, 0);
                                    break;
                                case N30_Panel_Mode.TYPE_N30_MODE_3:
                                    gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x31, n30_panel_cfg, 0);
                                    break;
                            }
                        }
                        break;
                    // Division 6 again maps to low digit 2 of the area code.
                    case 6:
                        switch ((N30_Panel_Mode)n30PanelMode)
                        {
                            case N30_Panel_Mode.TYPE_N30_MODE_1:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x12, n30_panel_cfg, 0);
                                break;
                            case N30_Panel_Mode.TYPE_N30_MODE_2:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x22, n30_panel_cfg, 0);
                                break;
                            case N30_Panel_Mode.TYPE_N30_MODE_3:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x32, n30_panel_cfg, 0);
                                break;
                        }
                        break;
                    // Division 7 again maps to low digit 3; the 0x00000000 argument below is the
                    // same zero passed elsewhere.
                    case 7:
                        switch ((N30_Panel_Mode)n30PanelMode)
                        {
                            case N30_Panel_Mode.TYPE_N30_MODE_1:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x13, n30_panel_cfg, 0);
                                break;
                            case N30_Panel_Mode.TYPE_N30_MODE_2:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x23, n30_panel_cfg, 0x00000000);
                                break;
                            case N30_Panel_Mode.TYPE_N30_MODE_3:
                                gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 0x33, n30_panel_cfg, 0);
                                break;
                        }
                        break;
                    // Stores the new background in the shared field, so the first card's next
                    // text-mode send also uses this colour.
                    case 8:
                        if (n30PanelMode == 5)
                        {
                            profColor = lstCSData[0].Color & 0xffffff;
                            PatchColorForN30Panel(ref profColor);
                            n30_panel_bk_color = profColor;
                            gvResult = (GVLED_RESULT)InvkGvLedApi.GvVGAN30PanelAreaSet(((int)Graphics2Type), 5, n30_panel_text_mode_cfg, n30_panel_bk_color);
                        }
                        break;
                    default:
                        return GVLED_RESULT.GV_LED_API_FAIL;
                }
            }
            // The result is the last API status, either from an area-set call or from the
            // panel-mode query when no area was set.
            return gvResult;
        }

        /// <summary>
        /// Set N30 Water mode to specified division
        /// </summary>
        /// <param name="select_card">Select VGA card, [0] GPU 1st card, [1] GPU 2nd card, [2] GPU 3rd card, [3] GPU 4th card</param>
        public GVLED_RESULT AdvancedSetN30WaterMode(int iDivision, N30_Pattern mode, List<Color_Sceenes_class> lstCSData, int select_card = 0)
        {
            // Starts OK but is always replaced by the helper's result, or the method returns
            // failure first.
            GVLED_RESULT gvResult = GVLED_RESULT.GV_LED_API_OK;

            if (!bInitSucc)
                return GVLED_RESULT.GV_LED_API_FAIL;
            // Each index pairs its own graphics type with its own stored config, so the four cards
            // keep separate settings. Indexes outside 0..3 fail without calling the helper.
            switch (select_card)
            {
                case 0:
                    gvResult = inner_AdvSetN30WaterMode(GraphicsType, iDivision, mode, lstCSData, ref n30wat_card1_cfg);
                    break;
                case 1:
                    gvResult = inner_AdvSetN30WaterMode(Graphics2Type, iDivision, mode, lstCSData, ref n30wat_card2_cfg);
                    break;
                case 2:
                    gvResult = inner_AdvSetN30WaterMode(Graphics3Type, iDivision, mode, lstCSData, ref n30wat_card3_cfg);
                    break;
                case 3:
                    gvResult = inner_AdvSetN30WaterMode(Graphics4Type, iDivision, mode, lstCSData, ref n30wat_card4_cfg);
                    break;
                default:
                    return GVLED_RESULT.GV_LED_API_FAIL;
            }

            return gvResult;
        }

        /// <summary>
        /// Set N30 Seltevia mode to specified division
        /// </summary>
        /// <param name="select_card">Select VGA card, [0] GPU 1st card, [1] GPU 2nd card</param>
        public GVLED_RESULT AdvancedSetN307SelteviaMode(int iDivision, N30_Pattern mode, List<Color_Sceenes_class> lstCSData, int select_card = 0)
        {
            // Loop index shared by the colour-copy loops below.
            int i;
            GVLED_RESULT gvResult = GVLED_RESULT.GV_LED_API_OK;

            if (!bInitSucc)
                return GVLED_RESULT.GV_LED_API_FAIL;

            // Zero selects the first card; any other value uses the second card's config and
            // Graphics2Type.
            if (select_card == 0)
            {
                // Type, speed and brightness are stored before the pattern is checked, so even a
                // rejected pattern leaves them changed.
                n307aor_card1_cfg.nType = (int)mode;
                n307aor_card1_cfg.nSpeed = lstCSData[0].Speed;
                n307aor_card1_cfg.nBright = (lstCSData[0].Bri + 1) * 10;
                // The area number is division + 1, so division 0 targets area 1. There is no range
                // check here.
                n307aor_card1_cfg.nArea = iDivision + 1;
                switch (mode)
                {
                    // Cycling needs no colour; only the common fields above change.
                    case N30_Pattern.TYPE_N30_CYCLINGS:
                        break;
                    case N30_Pattern.TYPE_N30_CONSISTENT:
                    case N30_Pattern.TYPE_N30_PULSING:
                    case N30_Pattern.TYPE_N30_FLASH:
                    case N30_Pattern.TYPE_N30_DUAL_FLASH:
                        // Solid-style patterns store one colour, masked to its low 24 bits, as the
                        // global colour.
                        n307aor_card1_cfg.lGlobalClr = lstCSData[0].Color & 0xffffff;
                        break;
                    case N30_Pattern.TYPE_N30_WAVE:
                        n307aor_card1_cfg.nDirection = lstCSData[0].Scenes_type;
                        break;
                    case N30_Pattern.TYPE_N30_GRADIENT:
                        // Gradient stores the colour without masking, unlike the solid group, and
                        // also takes a direction.
                        n307aor_card1_cfg.lGlobalClr = lstCSData[0].Color;
                        n307aor_card1_cfg.nDirection = lstCSData[0].Scenes_type;
                        break;
                    // Reads entries 0..2 into lFan1Clr slots 0..2, so the list needs at least
                    // three entries.
                    case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                        n307aor_card1_cfg.nDirection = lstCSData[0].Scenes_type;
                        for (i = 0; i < 3; i++)
                            n307aor_card1_cfg.lFan1Clr[i] = lstCSData[i].Color;
                        break;
                    // The colour count comes from the first entry's Color_Idx, and that many
                    // entries are copied. For example, Color_Idx 4 copies entries 0..3, and 0
                    // copies none, so the list must be at least that long.
                    case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                        n307aor_card1_cfg.nDirection = lstCSData[0].Scenes_type;
                        n307aor_card1_cfg.nClrIndex = lstCSData[0].Color_Idx;
                        for (i = 0; i < n307aor_card1_cfg.nClrIndex; i++)
                            n307aor_card1_cfg.lFan1Clr[i] = lstCSData[i].Color;
                        break;
                    // Unsupported patterns return failure before anything is sent.
                    default:
                        return GVLED_RESULT.GV_LED_API_FAIL;
                }
                // Sends the whole first-card config; its status is the method's result.
                gvResult = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedSet(((int)GraphicsType), n307aor_card1_cfg);
            }
            else
            {
                n307aor_card2_cfg.nType = (int)mode;
                n307aor_card2_cfg.nSpeed = lstCSData[0].Speed;
                n307aor_card2_cfg.nBright = (lstCSData[0].Bri + 1) * 10;
                n307aor_card2_cfg.nArea = iDivision + 1;
                switch (mode)
                {
                    case N30_Pattern.TYPE_N30_CYCLINGS:
                        break;
                    case N30_Pattern.TYPE_N30_CONSISTENT:
                    case N30_Pattern.TYPE_N30_PULSING:
                    case N30_Pattern.TYPE_N30_FLASH:
                    case N30_Pattern.TYPE_N30_DUAL_FLASH:
                        n307aor_card2_cfg.lGlobalClr= lstCSData[0].Color & 0xffffff;
                        break;
                    case N30_Pattern.TYPE_N30_WAVE:
                        n307aor_card2_cfg.nDirection = lstCSData[0].Scenes_type;
                        break;
                    case N30_Pattern.TYPE_N30_GRADIENT:
                        n307aor_card2_cfg.lGlobalClr = lstCSData[0].Color;
                        n307aor_card2_cfg.nDirection = lstCSData[0].Scenes_type;
                        break;
                    case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                        n307aor_card2_cfg.nDirection = lstCSData[0].Scenes_type;
                        for (i = 0; i < 3; i++)
                            n307aor_card2_cfg.lFan1Clr[i] = lstCSData[i].Color;
                        break;
                    case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                        n307aor_card2_cfg.nDirection = lstCSData[0].Scenes_type;
                        n307aor_card2_cfg.nClrIndex = lstCSData[0].Color_Idx;
                        for (i = 0; i < n307aor_card2_cfg.nClrIndex; i++)
                            n307aor_card2_cfg.lFan1Clr[i] = lstCSData[i].Color;
                        break;
                    default:
                        return GVLED_RESULT.GV_LED_API_FAIL;
                }
                // Sends the second card's config through the same call using Graphics2Type.
                gvResult = (GVLED_RESULT)InvkGvLedApi.GvN307SelteviaLedSet(((int)Graphics2Type), n307aor_card2_cfg);
            }

            return gvResult;
        }

        /// <summary>
        /// Set N30 Seltevia mode to specified division
        /// </summary>
        /// <param name="select_card">Select VGA card, [0] GPU 1st card, [1] GPU 2nd card</param>
        public GVLED_RESULT AdvancedSetN306SelteviaMode(int iDivision, N30_Pattern mode, List<Color_Sceenes_class> lstCSData, int select_card = 0)
        {
            // Loop index for the colour copies below.
            int i;
            GVLED_RESULT gvResult = GVLED_RESULT.GV_LED_API_OK;

            if (!bInitSucc)
                return GVLED_RESULT.GV_LED_API_FAIL;

            // Zero selects the first card's configs; any other value selects the second card's.
            if (select_card == 0)
            {
                // Divisions 0..2 edit the main config with area 1. Any other division, negative
                // ones included, edits the side config with area 4.
                if (iDivision >= 0 && iDivision < 3)
                {
                    n307aor_card1_cfg.nType = ((int)mode);
                    n307aor_card1_cfg.nSpeed = lstCSData[0].Speed;
                    n307aor_card1_cfg.nBright = ((lstCSData[0].Bri + 1) * 10);
                    n307aor_card1_cfg.nArea = 1;
                    switch (mode)
                    {
                        case N30_Pattern.TYPE_N30_CYCLINGS:
                        // Cycling and wave need no colour data.
                        case N30_Pattern.TYPE_N30_WAVE:
                            break;
                        case N30_Pattern.TYPE_N30_CONSISTENT:
                        case N30_Pattern.TYPE_N30_PULSING:
                        case N30_Pattern.TYPE_N30_FLASH:
                        case N30_Pattern.TYPE_N30_DUAL_FLASH:
                            // Clearing nGlobalClr selects per-division colours. Only slot
                            // iDivision changes, so divisions 0..2 keep separate colours; for
                            // example, division 2 writes lFan1Clr[2].
                            n307aor_card1_cfg.nGlobalClr = 0;
                            n307aor_card1_cfg.lFan1Clr[iDivision] = lstCSData[0].Color;
                            break;
                        case N30_Pattern.TYPE_N30_GRADIENT:
                            // Gradient sets lGlobalClr but leaves nGlobalClr as an earlier call
                            // set it.
                            n307aor_card1_cfg.lGlobalClr = lstCSData[0].Color;
                            break;
                        case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            // Copies as many entries as the first entry's Color_Idx, so the list
                            // must hold at least that many.
                            n307aor_card1_cfg.nClrIndex = lstCSData[0].Color_Idx;
                            for (i = 0; i < n307aor_card1_cfg.nClrIndex; i++)
                                n307aor_card1_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            break;
                        case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            // Copies eight entries, so the list must hold at least eight for this
                            // pattern.
                            for (i = 0; i < 8; i++)
                                n307aor_card1_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            break;
                        default:
                            return GVLED_RESULT.GV_LED_API_FAIL;
                    }
                }
                else
                {
                    // The side config always sets nGlobalClr to 1, so the side uses one global
                    // colour for every pattern.
                    n307aor_card1_side_cfg.nType = ((int)mode);
                    n307aor_card1_side_cfg.nSpeed = lstCSData[0].Speed;
                    n307aor_card1_side_cfg.nBright = ((lstCSData[0].Bri + 1) * 10);
                    n307aor_card1_side_cfg.nArea = 4;
                    n307aor_card1_side_cfg.nGlobalClr = 1;
                    switch ((int)mode)
                    {
                        case (int)N30_Pattern.TYPE_N30_CYCLINGS:
                        case (int)N30_Pattern.TYPE_N30_WAVE:
                        // On the side, three-colour cycling sets no colours, unlike the main area,
                        // which copies eight entries.
                        case (int)N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            break;
                        case (int)N30_Pattern.TYPE_N30_CONSISTENT:
                        case (int)N30_Pattern.TYPE_N30_PULSING:
                        case (int)N30_Pattern.TYPE_N30_FLASH:
                        case (int)N30_Pattern.TYPE_N30_DUAL_FLASH:
                            // The solid group and gradient both store the first entry's colour,
                            // unmasked, as the side's global colour.
                            n307aor_card1_side_cfg.lGlobalClr = lstCSData[0].Color;
                            break;
                        case (int)N30_Pattern.TYPE_N30_GRADIENT:
                            n307aor_card1_side_cfg.lGlobalClr = lstCSData[0].Color;
                            break;
                        case (int)N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            // Same Color_Idx-driven copy as the main area, into the side config's
                            // own lFan1Clr.
                            n307aor_card1_side_cfg.nClrIndex = lstCSData[0].Color_Idx;
                            for (i = 0; i < n307aor_card1_side_cfg.nClrIndex; i++)
                                n307aor_card1_side_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            break;
                        default:
                            return GVLED_RESULT.GV_LED_API_FAIL;
                    }
                }
            }
            else
            {   // 2nd card
                // Second card: same split, with divisions 0..2 using area 1 and the rest the side
                // config.
                if (iDivision >= 0 && iDivision < 3)
                {
                    n307aor_card2_cfg.nType = ((int)mode);
                    n307aor_card2_cfg.nSpeed = lstCSData[0].Speed;
                    n307aor_card2_cfg.nBright = ((lstCSData[0].Bri + 1) * 10);
                    n307aor_card2_cfg.nArea = 1;
                    switch (mode)
                    {
                        case N30_Pattern.TYPE_N30_CYCLINGS:
                        case N30_Pattern.TYPE_N30_WAVE:
                            break;
                        case N30_Pattern.TYPE_N30_CONSISTENT:
                        case N30_Pattern.TYPE_N30_PULSING:
                        case N30_Pattern.TYPE_N30_FLASH:
                        case N30_Pattern.TYPE_N30_DUAL_FLASH:
                            // Per-division colour for the second card; only slot iDivision is
                            // written.
                            n307aor_card2_cfg.nGlobalClr = 0;
                            n307aor_card2_cfg.lFan1Clr[iDivision] = lstCSData[0].Color;
                            break;
                        case N30_Pattern.TYPE_N30_GRADIENT:
                            n307aor_card2_cfg.lGlobalClr = lstCSData[0].Color;
                            break;
                        case N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            n307aor_card2_cfg.nClrIndex = lstCSData[0].Color_Idx;
                            for (i = 0; i < n307aor_card2_cfg.nClrIndex; i++)
                                n307aor_card2_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            break;
                        case N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            // Eight entries are needed here as for the first card.
                            for (i = 0; i < 8; i++)
                                n307aor_card2_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            break;
                        default:
                            return GVLED_RESULT.GV_LED_API_FAIL;
                    }
                }
                else
                {
                    n307aor_card2_side_cfg.nType = ((int)mode);
                    n307aor_card2_side_cfg.nSpeed = lstCSData[0].Speed;
                    n307aor_card2_side_cfg.nBright = ((lstCSData[0].Bri + 1) * 10);
                    n307aor_card2_side_cfg.nArea = 4;
                    // The second card's side also always uses the global-colour flag.
                    n307aor_card2_side_cfg.nGlobalClr = 1;
                    switch ((int)mode)
                    {
                        case (int)N30_Pattern.TYPE_N30_CYCLINGS:
                        case (int)N30_Pattern.TYPE_N30_WAVE:
                        case (int)N30_Pattern.TYPE_N30_3_COLOR_CYCLINGS:
                            break;
                        case (int)N30_Pattern.TYPE_N30_CONSISTENT:
                        case (int)N30_Pattern.TYPE_N30_PULSING:
                        case (int)N30_Pattern.TYPE_N30_FLASH:
                        case (int)N30_Pattern.TYPE_N30_DUAL_FLASH:
                            n307aor_card2_side_cfg.lGlobalClr = lstCSData[0].Color;
                            break;
                        case (int)N30_Pattern.TYPE_N30_GRADIENT:
                            n307aor_card2_side_cfg.lGlobalClr = lstCSData[0].Color;
                            break;
                        case (int)N30_Pattern.TYPE_N30_COLOR_SHIFT:
                            n307aor_card2_side_cfg.nClrIndex = lstCSData[0].Color_Idx;
                            // Copies Color_Idx entries into the second card's side config.
                            for (i = 0; i < n307aor_card2_side_cfg.nClrIndex; i++)
                                n307aor_card2_side_cfg.lFan1Clr[i] = lstCSData[i].Color;
                            break;
                        default:
                            return GVLED_RESULT.GV_LED_API_FAIL;
                    }
                }
            }

            // Only stored configs change and no device call is made here, so this is OK unless
            // initialisation failed or the pattern was rejected.
            return gvResult;
        }

        /// <summary>
        /// Set ATC800 fans or top cover to specified mode
        /// </summary>
        /// <param name="iDivision">Fan division, or 8 for the top cover</param>
        public GVLED_RESULT AdvancedSetATC800Mode(int iDivision, ATC800_Pattern mode, List<Color_Sceenes_class> lstCSData)
        {
            // Loop index for the colour copies below.
            int i;

            GVLED_RESULT gvResult = GVLED_RESULT.GV_LED_API_OK;

            if (!bInitSucc)
                return GVLED_RESULT.GV_LED_API_FAIL;

            // Division 8 selects the cover config; every other value selects the fan config. Only
            // the chosen config gets type, speed and brightness.
            if (iDivision != 8)
            {
                atc800_fan_config.nType = (int)mode;
                atc800_fan_config.nSpeed = lstCSData[0].Speed;
                atc800_fan_config.nBright = (lstCSData[0].Bri + 1) * 10;
            }
            else
            {
                atc800_aor_config.nType = (int)mode;
                atc800_aor_config.nSpeed = lstCSData[0].Speed;
                atc800_aor_config.nBright = (lstCSData[0].Bri + 1) * 10;
            }

            switch (mode)
            {
                case ATC800_Pattern.TYPE_ATC800_CONSISTENT:
                case ATC800_Pattern.TYPE_ATC800_PULSING:
                case ATC800_Pattern.TYPE_ATC800_FLASH:
                case ATC800_Pattern.TYPE_ATC800_DUAL_FLASH:
                    // The solid group writes one colour per target: a fan slot for divisions other
                    // than 8, the front colour for 8.
                    if (iDivision != 8)
                    {
                        atc800_fan_config.nGlobalClr = 0;
                        // nGlobalClr 0 with slot iDivision means each fan division keeps its own
                        // colour. iDivision must be a valid index into lFan1Clr.
                        atc800_fan_config.lFan1Clr[iDivision] = lstCSData[0].Color;
                    }
                    else
                    {
                        atc800_aor_config.nGlobalClr = 0;
                        // For division 8 the single colour goes to lFrontClr instead of a fan
                        // slot.
                        atc800_aor_config.lFrontClr = lstCSData[0].Color;
                    }
                    break;
                case ATC800_Pattern.TYPE_ATC800_GRADIENT:
                    if (iDivision != 8)
                    {
                        // Gradient sets the global flag and one global colour on whichever config
                        // the division selects.
                        atc800_fan_config.nGlobalClr = 1;
                        atc800_fan_config.lGlobalClr = lstCSData[0].Color;
                    }
                    else
                    {
                        atc800_aor_config.nGlobalClr = 1;
                        atc800_aor_config.lGlobalClr = lstCSData[0].Color;
                    }
                    break;
                // Colour shift always writes the fan config, even for division 8, where type,
                // speed and brightness went to the cover config. It copies as many entries as the
                // first entry's Color_Idx.
                case ATC800_Pattern.TYPE_ATC800_COLOR_SHIFT:
                    atc800_fan_config.nGlobalClr = 1;
                    atc800_fan_config.nClrIndex = lstCSData[0].Color_Idx;
                    for (i = 0; i < atc800_fan_config.nClrIndex; i++)
                        atc800_fan_config.lFan1Clr[i] = lstCSData[i].Color;
                    break;
                // Radiate also always writes the fan config and reads eight entries, so the list
                // needs at least eight.
                case ATC800_Pattern.TYPE_ATC800_RADIATE:
                    atc800_fan_config.nGlobalClr = 1;
                    for (i = 0; i < 8; i++)
                        atc800_fan_config.lFan1Clr[i] = lstCSData[i].Color;
                    break;
                // A Color_Idx of 2 sets the global flag and copies three colours, so the list
                // needs three entries. Any other value clears the flag and leaves the stored
                // colours as they were.
                case ATC800_Pattern.TYPE_ATC800_3_COLOR_CYCLINGS:
                    if (iDivision != 8)
                    {
                        atc800_fan_config.nClrIndex = lstCSData[0].Color_Idx;
                        if (atc800_fan_config.nClrIndex == 2)
                        {
                            atc800_fan_config.nGlobalClr = 1;
                            atc800_fan_config.lFan1Clr[0] = lstCSData[0].Color;
                            atc800_fan_config.lFan1Clr[1] = lstCSData[1].Color;
                            atc800_fan_config.lFan1Clr[2] = lstCSData[2].Color;
                        }
                        else
                        {
                            atc800_fan_config.nGlobalClr = 0;
                        }
                    }
                    else
                    {
                        atc800_aor_config.nClrIndex = lstCSData[0].Color_Idx;
                        if (atc800_aor_config.nClrIndex == 2)
                        {
                            atc800_aor_config.nGlobalClr = 1;
                            atc800_aor_config.lFan1Clr[0] = lstCSData[0].Color;
                            atc800_aor_config.lFan1Clr[1] = lstCSData[1].Color;
                            atc800_aor_config.lFan1Clr[2] = lstCSData[2].Color;
                        }
                        else
                        {
                            atc800_aor_config.nGlobalClr = 0;
                        }
                    }
                    break;
                // These patterns need no colours; only type, speed and brightness change.
                case ATC800_Pattern.TYPE_ATC800_CYCLINGS:
                case ATC800_Pattern.TYPE_ATC800_WAVE:
                case ATC800_Pattern.TYPE_ATC800_RAINBOW_LOOP:
                    break;
                // An unknown pattern reports failure, but type, speed and brightness were already
                // stored above.
                default:
                    gvResult = GVLED_RESULT.GV_LED_API_FAIL;
                    break;
            }
            // Returns OK or the failure set above. This method makes no device call, so only the
            // stored configs reflect the change.
            return gvResult;
        }
    }
}
