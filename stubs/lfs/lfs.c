/* Stand-in for NIST LFS's lfs.dll, which can't be had here: it exports the two functions that
   src/LFSDLL.cs imports and hands the minutiae detection to libfprint-2, which carries NIST's mindtct. */
#include <fprint.h>
#include <string.h>

/* libfprint's own minutia, natural alignment */
struct fp_minutia {
    int x, y, ex, ey, direction;
    double reliability;
    int type, appearing, feature_id;
    int *nbrs, *ridge_counts;
    int num_nbrs;
};

/* The start of libfprint's FpImage: ppmm has no setter */
struct fp_image_head {
    GObject parent;
    guint width;
    guint height;
    gdouble ppmm;
};

/* Laid out as src/MINUTIAE_STRUCTURES.cs declares them */
#pragma pack(push, 1)
typedef struct {
    int x, y, ex, ey, direction;
    double reliability;
    int type, appearing, feature_id;
    int *nbrs, *ridge_counts;
    int num_nbrs;
} MINUTIA;

typedef struct {
    int alloc;
    int num;
    MINUTIA **list;
} MINUTIAE;
#pragma pack(pop)

static void on_detected(GObject *source, GAsyncResult *res, gpointer user_data)
{
    *(GAsyncResult **)user_data = g_object_ref(res);
}

int get_minutiae(MINUTIAE **ominutiae, unsigned char *idata, int iw, int ih, int id, double ppmm)
{
    *ominutiae = NULL;
    if (id != 8 || iw <= 0 || ih <= 0)
        return -1;

    FpImage *img = fp_image_new(iw, ih);
    memcpy((guchar *)fp_image_get_data(img, NULL), idata, (gsize)iw * ih);
    ((struct fp_image_head *)img)->ppmm = ppmm;

    GMainContext *ctx = g_main_context_new();
    GAsyncResult *res = NULL;
    g_main_context_push_thread_default(ctx);
    fp_image_detect_minutiae(img, NULL, on_detected, &res);
    while (res == NULL)
        g_main_context_iteration(ctx, TRUE);
    g_main_context_pop_thread_default(ctx);

    GError *err = NULL;
    int ret = 0;
    if (!fp_image_detect_minutiae_finish(img, res, &err) && strcmp(err->message, "No minutiae found") != 0) {
        ret = -1;
    } else {
        GPtrArray *found = err ? NULL : fp_image_get_minutiae(img);
        MINUTIAE *m = g_new0(MINUTIAE, 1);
        m->alloc = m->num = found ? (int)found->len : 0;
        m->list = g_new0(MINUTIA *, m->num);
        for (int i = 0; i < m->num; i++) {
            struct fp_minutia *f = g_ptr_array_index(found, i);
            MINUTIA *mn = g_new(MINUTIA, 1);
            mn->x = f->x; mn->y = f->y; mn->ex = f->ex; mn->ey = f->ey;
            mn->direction = f->direction;
            mn->reliability = f->reliability;
            mn->type = f->type; mn->appearing = f->appearing; mn->feature_id = f->feature_id;
            mn->num_nbrs = f->num_nbrs;
            mn->nbrs = g_memdup2(f->nbrs, sizeof(int) * f->num_nbrs);
            mn->ridge_counts = g_memdup2(f->ridge_counts, sizeof(int) * f->num_nbrs);
            m->list[i] = mn;
        }
        *ominutiae = m;
    }
    g_clear_error(&err);
    g_object_unref(res);
    g_object_unref(img);
    g_main_context_unref(ctx);
    return ret;
}

void free_minutiae(MINUTIAE *minutiae)
{
    for (int i = 0; i < minutiae->num; i++) {
        g_free(minutiae->list[i]->nbrs);
        g_free(minutiae->list[i]->ridge_counts);
        g_free(minutiae->list[i]);
    }
    g_free(minutiae->list);
    g_free(minutiae);
}
