using System;
using System.Collections.Generic;
using UnityEngine;

// Draw primitives. Nothing is rasterised: each call adds what it would put on the screen to
// Renderer.frame (text with position, colour and string; rectangles; windows; patterns and images
// by number). Text is measured in a fixed-width font of the current size, a full-width character
// counting as a whole size and any other as half of it.
public partial class gameSystem
{
	private const int PTN_SIZE = 60;
	private const int IMAGE_WIDTH = 1136;
	private const int IMAGE_HEIGHT = 768;
	private const int GAGE_WIDTH = 100;
	private const int GAGE_HEIGHT = 8;
	private const int GAGE_MAX_LEN = 360;

	// drawString_sub flags
	private const int STR_CENTER = 1;

	private static int draw_color = 0xffffff;
	// the current font size in pixels (setFont)
	private static int font_size = 24;
	private static int g2d_ofs_x;
	private static int g2d_ofs_y;
	private static int g2d_view_w;
	private static int g2d_view_h;
	private static bool clip_on;
	private static int clip_x;
	private static int clip_y;
	private static int clip_w;
	private static int clip_h;
	private static Stack<int[]> clip_stack = new Stack<int[]>();

	// HP, MP, (unused), EP, auto-regeneration rate
	private static int[] stat_gage_color_tbl = { 0x30d030, 0x3080ff, 0xc0c0c0, 0xffd000, 0x30c0ff };

	// Adds one thing to the frame, moved by the 2D layer offset; what lies wholly outside the
	// layer's view or the clip is not seen and is dropped.
	private static void draw_req(string kind, int x, int y, int w, int h, int color, int no, string text)
	{
		x += g2d_ofs_x;
		y += g2d_ofs_y;
		if (g2d_view_w > 0 && g2d_view_h > 0 && !rect_meets(x, y, w, h, g2d_ofs_x, g2d_ofs_y, g2d_view_w, g2d_view_h))
		{
			return;
		}
		if (clip_on && !rect_meets(x, y, w, h, clip_x, clip_y, clip_w, clip_h))
		{
			return;
		}
		Renderer.add(kind, x, y, w, h, color, no, text);
	}

	private static bool rect_meets(int x, int y, int w, int h, int area_x, int area_y, int area_w, int area_h)
	{
		return x < area_x + area_w && x + w > area_x && y < area_y + area_h && y + h > area_y;
	}

	private static bool is_full_width(char c)
	{
		if (c < 0x1100)
		{
			return false;
		}
		if (c >= 0xff61 && c <= 0xffdc)
		{
			return false;
		}
		if (c >= 0xffe8 && c <= 0xffee)
		{
			return false;
		}
		return true;
	}

	private static int str_width_px(string str, int font_px)
	{
		int i;
		int w;

		w = 0;
		if (str == null)
		{
			return 0;
		}
		for (i = 0; i < str.Length; i++)
		{
			if (is_full_width(str[i]))
			{
				w += font_px;
			}
			else
			{
				w += font_px / 2;
			}
		}
		return w;
	}

	// x is the left edge, or the centre with STR_CENTER; font_px 0 is the current font
	private static void text_req(string str, int x, int y, int flags, int font_px, int color)
	{
		int w;

		if (string.IsNullOrEmpty(str))
		{
			return;
		}
		if (font_px <= 0)
		{
			font_px = font_size;
		}
		w = str_width_px(str, font_px);
		if ((flags & STR_CENTER) != 0)
		{
			x -= w / 2;
		}
		draw_req("text", x, y, w, font_px, color, 0, str);
	}

	// A number in half-width digits, zero-padded to min_digits. With right_align, x is the left
	// of the last digit, so that numbers of any length end at x plus one digit.
	private static void num_req(string str, int x, int y, int right_align, int flags, int font_px)
	{
		if (font_px <= 0)
		{
			font_px = font_size;
		}
		if (right_align != 0)
		{
			x = x + font_px / 2 - str_width_px(str, font_px);
		}
		text_req(str, x, y, flags & ~STR_CENTER, font_px, draw_color);
	}

	private static string num_str(long num, int min_digits)
	{
		string str;

		str = (num < 0 ? -num : num).ToString();
		if (str.Length < min_digits)
		{
			str = str.PadLeft(min_digits, '0');
		}
		if (num < 0)
		{
			str = "-" + str;
		}
		return str;
	}

	private static int alpha_bits(int alpha)
	{
		int a;

		a = alpha * 255 / 100;
		if (a > 255)
		{
			a = 255;
		}
		if (a < 0)
		{
			a = 0;
		}
		return a << 24;
	}

	// alpha and bright are percentages; a negative bright is the greyed-out look
	private static int sprite_color(int alpha, int bright)
	{
		return alpha_bits(alpha) | (getColorPar(0xffffff, bright) & 0xffffff);
	}

	private static void ptn_req(int ptn, int x, int y, int scale_x, int scale_y, int alpha, int bright)
	{
		draw_req("ptn", x, y, ptn_width(ptn) * scale_x / 100, ptn_height(ptn) * scale_y / 100, sprite_color(alpha, bright), ptn, null);
	}

	// 254/255 are the page arrows (touch areas 50x60 around them), 277 the stone icon that the
	// price layout gives 32 pixels
	private static int ptn_width(int ptn)
	{
		switch (ptn)
		{
			case 254:
			case 255:
				return 50;
			case 277:
				return 32;
		}
		return PTN_SIZE;
	}

	private static int ptn_height(int ptn)
	{
		if (ptn == 277)
		{
			return 32;
		}
		return PTN_SIZE;
	}

	private void __setColor(GameLib app, int rgb)
	{
		draw_color = rgb;
		shared_data.now_col = rgb;
	}

	// A message line by string number: the message data is not in the project, so the number
	// stands in for its text.
	private void _code_drawString(GameLib app, int str_no, int start, int count, int x, int y, int flags, int limit)
	{
		text_req("#" + str_no, x, y, flags, 0, draw_color);
	}

	private void _code_drawString2(GameLib app, string str, int x, int y, int start, int flags, int limit)
	{
		text_req(str, x, y, flags, 0, draw_color);
	}

	private void _drawImageNum(GameLib app, int img_idx, int x, int y)
	{
		draw_req("img", x, y, Iget_image_width(img_idx), Iget_image_height(img_idx), sprite_color(100, 100), img_idx, null);
	}

	private void _drawRect(int x, int y, int w, int h)
	{
		draw_req("outline", x, y, w, h, draw_color, 0, null);
	}

	private void _drawString(string str, int x, int y)
	{
		text_req(str, x, y, 0, 0, draw_color);
	}

	private void _fillRect(int x, int y, int w, int h)
	{
		if (w <= 0 || h <= 0)
		{
			return;
		}
		draw_req("rect", x, y, w, h, draw_color, 0, null);
	}

	private int abs(int num)
	{
		return Math.Abs(num);
	}

	// Draws are recorded as they are asked for; there is no queue to empty.
	private void draw_2d_req_draw(GameLib app)
	{
	}

	public static void draw_kazu_str_sub(GameLib app, long num, int min_digits, int x, int y, int right_align, int flags, int font_px)
	{
		num_req(num_str(num, min_digits), x, y, right_align, flags, font_px);
	}

	private void draw_now_loading(GameLib app, int tim, int col_par)
	{
		int i;
		int color;
		int len;
		string str;

		str = "Now Loading";
		for (i = 0; i < tim % 8 / 2; i++)
		{
			str += ".";
		}
		color = getColorPar(0xffffff, col_par);
		text_req(str, 480, 560, STR_CENTER, 0, color);
		len = app.draw_gage_len;
		if (len > GAGE_MAX_LEN)
		{
			len = GAGE_MAX_LEN;
		}
		draw_req("rect", 480 - GAGE_MAX_LEN / 2, 600, GAGE_MAX_LEN, GAGE_HEIGHT, 0x404040, 0, null);
		if (len > 0)
		{
			draw_req("rect", 480 - GAGE_MAX_LEN / 2, 600, len, GAGE_HEIGHT, color, 0, null);
		}
	}

	private void draw_ptn(GameLib app, int ptn, int x, int y)
	{
		ptn_req(ptn, x, y, 100, 100, 100, 100);
	}

	public static void draw_ptn_sub(GameLib app, int ptn, int x, int y, int scale_x, int scale_y, int rotation)
	{
		ptn_req(ptn, x, y, scale_x, scale_y, 100, 100);
	}

	// every caller passes 0 for extra1..extra6
	public static void draw_ptn_sub2(GameLib app, int ptn, int x, int y, int scale_x, int scale_y, int rotation, int alpha, int bright, int extra1, int extra2, int extra3, int extra4, int extra5, int extra6)
	{
		ptn_req(ptn, x, y, scale_x, scale_y, alpha, bright);
	}

	private void draw_win_cur_area(GameLib app, int x, int y, int w, int h, int parts, long key)
	{
		draw_win_cur_area(app, x, y, w, h, parts, 0, 100, key);
	}

	private void draw_win_cur_area(GameLib app, int x, int y, int w, int h, int parts, int bg, int alpha, long key)
	{
		window_draw(app, x, y, w, h, parts, bg, alpha);
		if (key != 0)
		{
			sys_key_req((int)key, x, y, w, h, 1, 2);
		}
	}

	public static void drawString_sub(GameLib app, string str, int x, int y, int flags, int font_px = 0)
	{
		text_req(str, x, y, flags, font_px, draw_color);
	}

	private void drawStringCenter(string str, int x, int y)
	{
		text_req(str, x, y, STR_CENTER, 0, draw_color);
	}

	private void drawStringRight_sub(GameLib app, string str, int x, int y, int flags)
	{
		text_req(str, x - str_width_px(str, font_size), y, flags & ~STR_CENTER, 0, draw_color);
	}

	private void fillRectGradationRGB(int x, int y, int w, int h, int rgb_from, int rgb_to, int alpha_from, int alpha_to, int horizontal)
	{
		if (w <= 0 || h <= 0)
		{
			return;
		}
		draw_req("rect", x, y, w, h, alpha_bits(alpha_from) | (rgb_from & 0xffffff), 0, string.Format("to #{0:x6}", rgb_to & 0xffffff));
	}

	// argb carries its own alpha: 0 is not seen at all
	public static void fillRectRGB(int x, int y, int w, int h, int argb, int layer, int blend)
	{
		if (w <= 0 || h <= 0 || ((argb >> 24) & 0xff) == 0)
		{
			return;
		}
		draw_req("rect", x, y, w, h, argb, 0, null);
	}

	// Everything drawn until the next call is moved by (ofs_x, ofs_y); a view size also keeps it
	// inside that view. A call with the zoom alone goes back to the plain screen.
	private void g2d_req_init(float zoom, float ofs_x = 0, float ofs_y = 0, float view_w = 0, float view_h = 0, float center_x = 0, float center_y = 0)
	{
		g2d_ofs_x = (int)ofs_x;
		g2d_ofs_y = (int)ofs_y;
		g2d_view_w = (int)view_w;
		g2d_view_h = (int)view_h;
	}

	private int get_ptn_height(GameLib app, int ptn)
	{
		return ptn_height(ptn);
	}

	private int get_ptn_width(GameLib app, int ptn)
	{
		return ptn_width(ptn);
	}

	// full-width digits for Japanese text, plain ones for English
	private string get_str_large_num(GameLib app, int num, int min_digits)
	{
		return get_str_large_numL(app, num, min_digits);
	}

	private string get_str_large_numL(GameLib app, long num, int min_digits)
	{
		int i;
		string str;
		char[] chars;

		str = num_str(num, min_digits);
		if (!japan)
		{
			return str;
		}
		chars = str.ToCharArray();
		for (i = 0; i < chars.Length; i++)
		{
			if (chars[i] >= '0' && chars[i] <= '9')
			{
				chars[i] = (char)('０' + (chars[i] - '0'));
			}
			else if (chars[i] == '-')
			{
				chars[i] = '－';
			}
		}
		return new string(chars);
	}

	private int get_str_width(string str)
	{
		return str_width_px(str, font_size);
	}

	// par is a brightness percentage; a negative par greys the colour out
	public static int getColorPar(int color, int par)
	{
		int a;
		int r;
		int g;
		int b;

		a = color & unchecked((int)0xff000000);
		r = (color >> 16) & 0xff;
		g = (color >> 8) & 0xff;
		b = color & 0xff;
		if (par < 0)
		{
			r = (r + g + b) / 3 * 0x94 / 0xff;
			g = r;
			b = r;
		}
		else
		{
			r = Math.Min(r * par / 100, 255);
			g = Math.Min(g * par / 100, 255);
			b = Math.Min(b * par / 100, 255);
		}
		return a | (r << 16) | (g << 8) | b;
	}

	// Draws are recorded as they are asked for; there is no 3D queue to empty.
	private void i3d_flush(GameLib app)
	{
	}

	private int Iget_image_height(int img_idx)
	{
		return IMAGE_HEIGHT;
	}

	private int Iget_image_width(int img_idx)
	{
		return IMAGE_WIDTH;
	}

	private int kazu_keta_get(GameLib app, int num)
	{
		int keta;

		keta = 1;
		num = Math.Abs(num);
		while (num >= 10)
		{
			num /= 10;
			keta++;
		}
		return keta;
	}

	// count dashes in place of a number that is unknown or not there
	public static void minus_draw_str(GameLib app, int x, int y, int count, int right_align, int flags, int font_px)
	{
		num_req(new string('-', count), x, y, right_align, flags, font_px);
	}

	// The size of a change: the caller has drawn the + or - sign and set the colour.
	public static void para_num_str_draw(GameLib app, int value, int base_value, int x, int y, int right_align, int flags, int font_px)
	{
		num_req(num_str(Math.Abs((long)value - base_value), 1), x, y, right_align, flags, font_px);
	}

	// Draws are recorded as they are asked for; there is no queue to empty.
	private void req_flush(int layer)
	{
	}

	private void set_font_type2(int font_px)
	{
		setFont(0, font_px);
	}

	private void setClip(int x, int y, int w, int h)
	{
		clip_on = true;
		clip_x = x;
		clip_y = y;
		clip_w = w;
		clip_h = h;
	}

	private void setClipPop()
	{
		int[] saved;

		if (clip_stack.Count == 0)
		{
			clip_on = false;
			return;
		}
		saved = clip_stack.Pop();
		clip_on = saved[0] != 0;
		clip_x = saved[1];
		clip_y = saved[2];
		clip_w = saved[3];
		clip_h = saved[4];
	}

	private void setClipPush()
	{
		clip_stack.Push(new int[] { clip_on ? 1 : 0, clip_x, clip_y, clip_w, clip_h });
	}

	// Returns the size in use before the call; 999 (or any size not above 0) only asks for it.
	private int setFont(int face, int font_px)
	{
		int old_px;

		old_px = font_size;
		if (font_px == 999 || font_px <= 0)
		{
			return old_px;
		}
		font_size = font_px;
		app.fontHeight = font_px;
		return old_px;
	}

	// Outlines and shadows are not recorded: a text is its position, colour and string.
	private void setHutiColor(GameLib app, int rgb)
	{
	}

	public static void setShadowColor(GameLib app, int rgb)
	{
	}

	// src_w/src_h -1 is the whole image; scales and alpha/bright are percentages
	private void SprReqSub(int img, int x, int y, int src_x, int src_y, int src_w, int src_h, int pivot_x, int pivot_y, int scale_x, int scale_y, int rotation, int tint, int blend, int alpha, int bright)
	{
		int w;
		int h;

		w = src_w > 0 ? src_w : IMAGE_WIDTH;
		h = src_h > 0 ? src_h : IMAGE_HEIGHT;
		draw_req("img", x, y, w * scale_x / 100, h * scale_y / 100, sprite_color(alpha, bright), img, null);
	}

	// as SprReqSub, the scales being factors (1 = natural size)
	private void SprReqSubF(int img, int x, int y, int src_x, int src_y, int src_w, int src_h, int pivot_x, int pivot_y, float scale_x, float scale_y, int rotation, int tint, int blend, int alpha, int bright)
	{
		int w;
		int h;

		w = src_w > 0 ? src_w : IMAGE_WIDTH;
		h = src_h > 0 ? src_h : IMAGE_HEIGHT;
		draw_req("img", x, y, (int)(w * scale_x), (int)(h * scale_y), sprite_color(alpha, bright), img, null);
	}

	// value of max as a bar; type picks the colour (0 HP, 1 MP, 3 EP, 4 regeneration)
	private void stat_gage_draw(GameLib app, int value, int max, int x, int y, int type)
	{
		int len;
		int color;

		len = 0;
		if (max > 0)
		{
			len = (int)((long)value * GAGE_WIDTH / max);
		}
		if (len > GAGE_WIDTH)
		{
			len = GAGE_WIDTH;
		}
		color = stat_gage_color_tbl[0];
		if (type >= 0 && type < stat_gage_color_tbl.Length)
		{
			color = stat_gage_color_tbl[type];
		}
		draw_req("rect", x, y, GAGE_WIDTH, GAGE_HEIGHT, 0x202020, 0, null);
		if (len > 0)
		{
			draw_req("rect", x, y, len, GAGE_HEIGHT, color, type, null);
		}
	}

	// Text is recorded as it is asked for; there is no text canvas to empty.
	private void str_canvas_flush()
	{
	}

	private int str_getHeight()
	{
		return font_size;
	}

	private int str_getWidth(string str)
	{
		return str_width_px(str, font_size);
	}

	// bg is the background colour index (4 the highlighted one); alpha -3 greys the window out
	private static void window_req(int x, int y, int w, int h, int parts, int bg, int alpha)
	{
		int color;

		if (alpha < 0)
		{
			color = sprite_color(100, alpha);
		}
		else
		{
			color = sprite_color(alpha, 100);
		}
		draw_req("window", x, y, w, h, color, parts, "bg " + bg);
	}

	private void window_draw(GameLib app, int x, int y, int w, int h, int parts, int bg, int alpha)
	{
		window_req(x, y, w, h, parts, bg, alpha);
	}

	private void window_draw3(GameLib app, int x, int y, int w, int h, int parts)
	{
		window_req(x, y, w, h, parts, 0, 100);
	}
}
