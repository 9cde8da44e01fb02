/*
 * The project's own native code, linked with MuPDF 1.21.1 into libmupdfnative.so.
 * MuPDF reports errors with fz_try/fz_catch; each function here wraps a call that can fail on
 * the caller's input, returns NULL (or 0) after fz_catch, and leaves the message for
 * fz_caught_message, which MuException.FromContext reads.
 */
#include <mupdf/fitz.h>
#include <mupdf/pdf.h>
#include <pthread.h>

/* The C# pdf_processor: MuPDF's struct first, then the fields the C# code adds. */
typedef struct
{
	pdf_processor super;
	int closed;
	int passthrough;
	void (*push_resources)(fz_context *ctx, pdf_processor *proc, pdf_obj *res);
	pdf_obj *(*pop_resources)(fz_context *ctx, pdf_processor *proc);
	void (*op_gs_SMask)(fz_context *ctx, pdf_processor *proc, pdf_obj *smask, fz_colorspace *smask_cs, float *bc, int luminosity, pdf_obj *tr);
} csharp_processor;

/* Objects are also released by the .NET finalizer thread, so the context gets real locks. */
static pthread_mutex_t locks[FZ_LOCK_MAX];

static void lock_mutex(void *user, int lock)
{
	pthread_mutex_lock(&locks[lock]);
}

static void unlock_mutex(void *user, int lock)
{
	pthread_mutex_unlock(&locks[lock]);
}

fz_context *mupdfnative_new_context(void)
{
	static fz_locks_context locks_context = { NULL, lock_mutex, unlock_mutex };
	fz_context *ctx;
	int i;
	for (i = 0; i < FZ_LOCK_MAX; i++)
		pthread_mutex_init(&locks[i], NULL);
	ctx = fz_new_context(NULL, &locks_context, FZ_STORE_DEFAULT);
	if (ctx)
		fz_register_document_handlers(ctx);
	return ctx;
}

pdf_document *mupdfnative_open_document(fz_context *ctx, const char *filename)
{
	pdf_document *doc = NULL;
	fz_try(ctx)
		doc = pdf_open_document(ctx, filename);
	fz_catch(ctx)
		return NULL;
	return doc;
}

pdf_page *mupdfnative_load_page(fz_context *ctx, pdf_document *doc, int number)
{
	pdf_page *page = NULL;
	fz_try(ctx)
		page = pdf_load_page(ctx, doc, number);
	fz_catch(ctx)
		return NULL;
	return page;
}

fz_pixmap *mupdfnative_new_pixmap(fz_context *ctx, int width, int height)
{
	fz_pixmap *pix = NULL;
	fz_try(ctx)
		pix = fz_new_pixmap(ctx, fz_device_rgb(ctx), width, height, NULL, 0);
	fz_catch(ctx)
		return NULL;
	return pix;
}

fz_stext_page *mupdfnative_new_stext_page(fz_context *ctx, float width, float height)
{
	fz_stext_page *page = NULL;
	fz_try(ctx)
		page = fz_new_stext_page(ctx, fz_make_rect(0, 0, width, height));
	fz_catch(ctx)
		return NULL;
	return page;
}

fz_device *mupdfnative_new_draw_device(fz_context *ctx, fz_matrix transform, fz_pixmap *dest)
{
	fz_device *dev = NULL;
	fz_try(ctx)
		dev = fz_new_draw_device(ctx, transform, dest);
	fz_catch(ctx)
		return NULL;
	return dev;
}

fz_device *mupdfnative_new_stext_device(fz_context *ctx, fz_stext_page *page, const fz_stext_options *options)
{
	fz_device *dev = NULL;
	fz_try(ctx)
		dev = fz_new_stext_device(ctx, page, options);
	fz_catch(ctx)
		return NULL;
	return dev;
}

int mupdfnative_close_device(fz_context *ctx, fz_device *dev)
{
	fz_try(ctx)
		fz_close_device(ctx, dev);
	fz_catch(ctx)
		return 0;
	return 1;
}

fz_stream *mupdfnative_open_memory(fz_context *ctx, const unsigned char *data, size_t len)
{
	fz_stream *stm = NULL;
	fz_try(ctx)
		stm = fz_open_memory(ctx, data, len);
	fz_catch(ctx)
		return NULL;
	return stm;
}

/* The C# caller passes width and height first; MuPDF takes k first. */
fz_stream *mupdfnative_open_faxd(fz_context *ctx, fz_stream *chain, int columns, int rows, int k,
	int end_of_line, int encoded_byte_align, int end_of_block, int black_is_1)
{
	fz_stream *stm = NULL;
	fz_try(ctx)
		stm = fz_open_faxd(ctx, chain, k, end_of_line, encoded_byte_align, columns, rows, end_of_block, black_is_1);
	fz_catch(ctx)
		return NULL;
	return stm;
}

/* Reads the stream to its end, at most max bytes. */
fz_buffer *mupdfnative_read_all(fz_context *ctx, fz_stream *stm, size_t max)
{
	fz_buffer *buf = NULL;
	size_t n;
	fz_var(buf);
	fz_try(ctx)
	{
		buf = fz_new_buffer(ctx, 1024);
		while (buf->len < max)
		{
			if (buf->len == buf->cap)
				fz_grow_buffer(ctx, buf);
			n = fz_read(ctx, stm, buf->data + buf->len, fz_minz(buf->cap - buf->len, max - buf->len));
			if (n == 0)
				break;
			buf->len += n;
		}
	}
	fz_catch(ctx)
	{
		fz_drop_buffer(ctx, buf);
		return NULL;
	}
	return buf;
}

/*
 * MuPDF 1.21.1 knows a stream by its indirect reference or number only, while the C# code also
 * holds the resolved dictionary: this gives that dictionary's object number, or 0.
 */
static int stream_num(fz_context *ctx, pdf_obj *obj)
{
	pdf_document *doc = pdf_get_bound_document(ctx, obj);
	int num = pdf_obj_parent_num(ctx, obj);
	if (!doc || num <= 0 || pdf_is_indirect(ctx, obj) || !pdf_obj_num_is_stream(ctx, doc, num))
		return 0;
	return pdf_get_xref_entry(ctx, doc, num)->obj == obj ? num : 0;
}

int mupdfnative_is_stream(fz_context *ctx, pdf_obj *obj)
{
	int result = 0;
	/* The C# code passes no context with a predefined object. */
	if (obj < PDF_LIMIT)
		return 0;
	fz_try(ctx)
		result = pdf_is_stream(ctx, obj) || stream_num(ctx, obj) > 0;
	fz_catch(ctx)
		return 0;
	return result;
}

static fz_stream *open_stream(fz_context *ctx, pdf_obj *obj, int raw)
{
	fz_stream *stm = NULL;
	fz_try(ctx)
	{
		int num = stream_num(ctx, obj);
		pdf_document *doc = pdf_get_bound_document(ctx, obj);
		if (num > 0)
			stm = raw ? pdf_open_raw_stream_number(ctx, doc, num) : pdf_open_stream_number(ctx, doc, num);
		else
			stm = raw ? pdf_open_raw_stream(ctx, obj) : pdf_open_stream(ctx, obj);
	}
	fz_catch(ctx)
		return NULL;
	return stm;
}

fz_stream *mupdfnative_open_stream(fz_context *ctx, pdf_obj *obj)
{
	return open_stream(ctx, obj, 0);
}

fz_stream *mupdfnative_open_raw_stream(fz_context *ctx, pdf_obj *obj)
{
	return open_stream(ctx, obj, 1);
}

/* Stands in MuPDF's op_gs_SMask slot and calls the C#-signature slot. */
static void gs_SMask(fz_context *ctx, pdf_processor *proc, pdf_obj *smask, pdf_obj *page_resources, float *bc, int luminosity)
{
	csharp_processor *p = (csharp_processor *)proc;
	float none[FZ_MAX_COLORS] = { 0 };
	fz_colorspace *cs = smask ? pdf_xobject_colorspace(ctx, smask) : NULL;
	if (!cs)
		cs = fz_keep_colorspace(ctx, fz_device_gray(ctx));
	fz_try(ctx)
		p->op_gs_SMask(ctx, proc, smask, cs, bc ? bc : none, luminosity, NULL);
	fz_always(ctx)
		fz_drop_colorspace(ctx, cs);
	fz_catch(ctx)
		fz_rethrow(ctx);
}

int mupdfnative_process_contents(fz_context *ctx, csharp_processor *proc, pdf_document *doc, pdf_page *page, fz_cookie *cookie)
{
	fz_try(ctx)
	{
		pdf_obj *res = pdf_page_resources(ctx, page);
		pdf_obj *contents = pdf_page_contents(ctx, page);
		if (proc->push_resources)
			proc->push_resources(ctx, &proc->super, res);
		proc->super.op_F = proc->super.op_f;
		if (proc->op_gs_SMask)
			proc->super.op_gs_SMask = gs_SMask;
		pdf_process_contents(ctx, &proc->super, doc, res, contents, cookie);
		if (proc->pop_resources)
			proc->pop_resources(ctx, &proc->super);
		proc->closed = 1;
		pdf_close_processor(ctx, &proc->super);
	}
	fz_catch(ctx)
		return 0;
	return 1;
}
