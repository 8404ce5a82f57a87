create domain dyn_email as varchar(80) default 'x@y' not null check (value containing '@');
create table dyn_customer (id integer not null constraint dyn_customer_pk primary key, email dyn_email, constraint dyn_customer_email_uq unique (email));
create table dyn_order (id integer not null primary key, customer_id integer constraint dyn_order_customer_fk references dyn_customer (id) on delete cascade, amount numeric(10, 2) check (amount >= 0), changed timestamp, total computed by (amount * 2));
create descending index dyn_order_changed_ix on dyn_order (changed, amount);
create sequence dyn_invoice_seq start with 100;
create view dyn_big_orders as select id, amount from dyn_order where amount > 1000;
set term ^ ;
create procedure dyn_add_order (p_id integer, p_customer integer) returns (p_count integer) as
begin
  insert into dyn_order (id, customer_id, amount) values (:p_id, :p_customer, 0);
  select count(*) from dyn_order into :p_count;
end^
create trigger dyn_order_touch for dyn_order before update as
begin
  new.changed = current_timestamp;
end^
set term ; ^
