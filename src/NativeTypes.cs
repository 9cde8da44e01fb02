using System;
using System.Runtime.InteropServices;

namespace MuPDF
{
    // Native MuPDF 1.21.1 types, public where protected members take them. The opaque ones are
    // only used behind pointers.
    public struct fz_context { }
    public struct fz_device { }
    public struct fz_stream { }
    public struct fz_image { }
    public struct fz_shade { }
    public struct fz_pixmap { }
    public struct fz_stext_page { }
    public struct pdf_obj { }
    public struct pdf_font_desc { }
    public struct pdf_document { }
    public struct pdf_page { }

    [StructLayout(LayoutKind.Sequential)]
    public struct fz_matrix
    {
        public float a, b, c, d, e, f;
    }

    /// <summary>
    /// Only the component count is read; it follows the key storable header and two ints.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct fz_colorspace
    {
        [FieldOffset(32)] public int n;
    }

    /// <summary>
    /// Only the members read are named; cap and len are size_t natively, their low halves read as
    /// int.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct fz_buffer
    {
        [FieldOffset(8)] public byte* data;
        [FieldOffset(16)] public int cap;
        [FieldOffset(24)] public int len;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct fz_color_params
    {
        public RenderingIntent ri;
        public byte bp;
        public byte op;
        public byte opm;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct pdf_redact_options
    {
        public int blackBoxes;
        public int imageMethod;
        public int lineArtMethod;
        public int textMethod;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct pdf_resource_stack
    {
        public pdf_obj* resources;
        public pdf_resource_stack* next;
    }

    /// <summary>
    /// MuPDF 1.21.1's pdf_processor field by field, then the fields that the project's C code
    /// (csharp_processor in src/native) adds after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct pdf_processor
    {
        public int refs;
        public IntPtr dummy; // close_processor
        public IntPtr drop_processor;
        public IntPtr set_linewidth; // op_w
        public IntPtr set_linejoin; // op_j
        public IntPtr set_linecap; // op_J
        public IntPtr set_miterlimit; // op_M
        public IntPtr set_dash_pattern; // op_d
        public IntPtr set_rendering_intent; // op_ri
        public IntPtr set_flatness; // op_i
        public IntPtr op_gs_begin;
        public IntPtr op_gs_BM;
        public IntPtr op_gs_ca;
        public IntPtr op_gs_CA;
        public IntPtr native_gs_SMask; // op_gs_SMask
        public IntPtr op_gs_end;
        public IntPtr save_state; // op_q
        public IntPtr restore_state; // op_Q
        public IntPtr set_transform; // op_cm
        public IntPtr moveto; // op_m
        public IntPtr lineto; // op_l
        public IntPtr curveto; // op_c
        public IntPtr curvetov; // op_v
        public IntPtr curvetoy; // op_y
        public IntPtr closepath; // op_h
        public IntPtr rectangle; // op_re
        public IntPtr stroke_path; // op_S
        public IntPtr close_and_stroke_path; // op_s
        public IntPtr op_F;
        public IntPtr fill_path; // op_f
        public IntPtr fill_path_even_odd; // op_fstar
        public IntPtr fill_and_stroke_path; // op_B
        public IntPtr fill_and_stroke_path_even_odd; // op_Bstar
        public IntPtr close_fill_and_stroke_path; // op_b
        public IntPtr close_fill_and_stroke_path_even_odd; // op_bstar
        public IntPtr end_path; // op_n
        public IntPtr clip_path; // op_W
        public IntPtr clip_path_even_odd; // op_Wstar
        public IntPtr push_text; // op_BT
        public IntPtr pop_text; // op_ET
        public IntPtr set_charspace; // op_Tc
        public IntPtr set_wordspace; // op_Tw
        public IntPtr set_horizontal_scaling; // op_Tz
        public IntPtr set_leading; // op_TL
        public IntPtr set_font; // op_Tf
        public IntPtr set_render_mode; // op_Tr
        public IntPtr set_rise; // op_Ts
        public IntPtr text_move; // op_Td
        public IntPtr text_move_set_leading; // op_TD
        public IntPtr set_text_matrix; // op_Tm
        public IntPtr text_newline; // op_Tstar
        public IntPtr show_text_with_positioning; // op_TJ
        public IntPtr show_text; // op_Tj
        public IntPtr show_text_newline; // op_squote
        public IntPtr show_text_newline_with_spacing; // op_dquote
        public IntPtr op_d0;
        public IntPtr op_d1;
        public IntPtr set_stroke_colorspace; // op_CS
        public IntPtr set_fill_colorspace; // op_cs
        public IntPtr op_SC_pattern;
        public IntPtr op_sc_pattern;
        public IntPtr op_SC_shade;
        public IntPtr op_sc_shade;
        public IntPtr set_stroke_color; // op_SC_color
        public IntPtr set_fill_color; // op_sc_color
        public IntPtr set_stroke_gray; // op_G
        public IntPtr set_fill_gray; // op_g
        public IntPtr set_stroke_rgb; // op_RG
        public IntPtr set_fill_rgb; // op_rg
        public IntPtr set_stroke_cmyk; // op_K
        public IntPtr set_fill_cmyk; // op_k
        public IntPtr op_BI;
        public IntPtr op_sh;
        public IntPtr op_Do_image;
        public IntPtr op_Do_form;
        public IntPtr op_MP;
        public IntPtr op_DP;
        public IntPtr op_BMC;
        public IntPtr op_BDC;
        public IntPtr op_EMC;
        public IntPtr op_BX;
        public IntPtr op_EX;
        public IntPtr op_gs_OP;
        public IntPtr op_gs_op;
        public IntPtr op_gs_OPM;
        public IntPtr op_gs_UseBlackPtComp;
        public IntPtr end_op; // op_END
        public IntPtr usage;
        public int hidden;
        private int _padding;
        public int closed;
        public int passthrough;
        public IntPtr push_resources;
        public IntPtr pop_resources;
        public IntPtr op_gs_SMask;
    }
}
